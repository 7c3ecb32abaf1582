/*
 * Validates the cut option setting, which applies only to continuous output. GetErrors checks
 * either each row's value in the mapped column or the single constant value against the codes 1,
 * 2, 3, 5 and 7.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
   
    public class CutOptionSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        /// <summary>
        /// The inherited Validate reads Settings[8], comparing the value against that setting's own
        /// options rather than the codes above.
        /// </summary>
        public override int SettingsIndex => 8;

        public override bool Applies(bool isTemplate, bool isContinuous)
        {
            return isContinuous;
        }

        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            return GetErrors(rows, settingsContext.CutOption.ColumnIndex, e => new[] { "1", "2", "3", "5", "7" }.Contains(e), !settingsContext.CutOption.IsConstValue, settingsContext.CutOption.ConstValue, Resources.CutOptionSettingsHeading);
        }

        
    }
}
