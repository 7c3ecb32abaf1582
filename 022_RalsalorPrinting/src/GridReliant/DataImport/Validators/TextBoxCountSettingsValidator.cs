/*
 * Checks text box settings, and only when the output is not a template. GetErrors reports a single
 * template error if any text box is a constant with no value. Validate instead visits each
 * editable component and flags an enabled one that has neither a column name nor a value. Because
 * Validate is overridden, the base lookup by SettingsIndex does not run for this validator.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class TextBoxCountSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        public override int SettingsIndex => -1;

        public override bool Applies(bool isTemplate, bool isContinuous)
        {
            return !isTemplate;
        }

        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            // However many text boxes are empty constants, only one message is returned.
            if (settingsContext.TextBoxes.Any(e => e.IsConstValue && string.IsNullOrEmpty(e.ConstValue)))
            {
                return new List<string> { Resources.WrongTemplate };
            }

            return new List<string>();
        }

        public override void Validate(IGridReliantSettingsAreaViewModel settingsAreaViewModel, IList<IDataRow> rows)
        {
            foreach (var setting in settingsAreaViewModel.EditableComponents)
            {
                Validate(setting);
            }
        }

        /// <summary>
        /// Null components are skipped and their errors are left untouched. Otherwise earlier
        /// errors are replaced, so a disabled component always ends up valid.
        /// </summary>
        private static void Validate(IMarkerSettingsViewModel settingsViewModel)
        {
            if (settingsViewModel == null)
            {
                return;
            }

            var errors = new List<string>();
            if (string.IsNullOrEmpty(settingsViewModel.ColumnName) &&
                string.IsNullOrEmpty(settingsViewModel.Value.Value) &&
                settingsViewModel.IsEnabled)
            {
                errors.Add(Resources.ValidationMissingTextRowValue);
            }

            UpdateValidationResult(settingsViewModel, errors);
        }
    }
}
