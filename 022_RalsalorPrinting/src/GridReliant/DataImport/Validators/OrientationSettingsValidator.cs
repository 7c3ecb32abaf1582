/*
 * Validates the orientation setting at index 9 by accepting only the codes in constValues,
 * checking each row of the mapped column or the constant once. Validate is inherited, so the
 * view-model path compares against the setting's own options instead.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class OrientationSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        private readonly string[] constValues = { "1", "2", "3", "5", "7" };

        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            return GetErrors(rows,
                settingsContext.Orientation.ColumnIndex,
                CheckOrientation,
                !settingsContext.Orientation.IsConstValue,
                settingsContext.Orientation.ConstValue,
                Resources.OrientationHeading);
        }

        public override int SettingsIndex => 9;

        /// <summary>
        /// A null value is not in the array, so a row too short to reach the column fails here.
        /// </summary>
        private bool CheckOrientation(string value)
        {
            return constValues.Contains(value);
        }
    }
}
