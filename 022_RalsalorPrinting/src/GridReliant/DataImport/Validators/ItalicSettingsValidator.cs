/*
 * Validates the italic setting, stored at settings index 6. GetErrors accepts only the codes 1, 2
 * and 3, checking each row of the mapped column or the constant once, and the inherited Validate
 * checks against the setting's own options.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class ItalicSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            return GetErrors(rows,
                settingsContext.Italic.ColumnIndex,
                e => new[] { "1", "2", "3" }.Contains(e),
                !settingsContext.Italic.IsConstValue,
                settingsContext.Italic.ConstValue,
                Resources.ItalicSettingsHeading);
        }

        public override int SettingsIndex => 6;
    }
}
