/*
 * Validates the marker count setting at index 0 as a whole number from 1 to 999 inclusive.
 * GetErrors, working from a settings context, and the overridden Validate, working from the
 * settings view model, both apply the same CheckInteger range test instead of the base class's
 * option lookup.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class MarkerCountSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        private const int MinCount = 1;
        private const int MaxCount = 999;

        public override int SettingsIndex => 0;

        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
             return GetErrors(rows,
                settingsContext.Count.ColumnIndex,
                e => CheckInteger(MinCount, MaxCount, e),
                !settingsContext.Count.IsConstValue,
                settingsContext.Count.ConstValue,
                Resources.CountHeading);
        }

        public override void Validate(IGridReliantSettingsAreaViewModel settingsAreaViewModel, IList<IDataRow> rows)
        {
            var setting = settingsAreaViewModel.Settings[SettingsIndex];

            // The setting is skipped when neither it nor its value changed, so its stored errors
            // stay as they were.
            if (!setting.IsChanged && !(setting.Value?.IsChanged ?? false))
            {
                return;
            }

            var columnIndex = settingsAreaViewModel.GetColumnIndex(setting.SelectedColumn);

            // "999" passes, while "0", "1000", "2.5" and empty text all fail.
            var errors = GetErrors(rows, columnIndex, e => CheckInteger(MinCount, MaxCount, e), setting.IsColumnSelected, setting.Value?.Value, setting.Heading);

            UpdateValidationResult(setting, errors);
        }
    }
}
