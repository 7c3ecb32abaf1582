/*
 * Validates the underline setting, stored at settings index 7. GetErrors accepts only the codes 1,
 * 2 and 3, checking each row of the mapped column or the constant once, and the inherited Validate
 * checks against the setting's own options.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class UnderlineSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            return GetErrors(rows,
                settingsContext.Underline.ColumnIndex,
                e => new[] { "1", "2", "3" }.Contains(e),
                !settingsContext.Underline.IsConstValue,
                settingsContext.Underline.ConstValue,
                Resources.UnderlineSettingsHeading);
        }

        public override int SettingsIndex => 7;
    }
}
