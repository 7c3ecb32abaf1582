/*
 * Validates the marker length, which applies only to continuous output. GetErrors and the
 * overridden Validate both parse each value as a decimal and pass it to CheckLength, in place of
 * the base class's option lookup.
 */
using System;
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class MarkerLengthSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        private const decimal MinLength = 2m;
        private const decimal MaxLength = 150m;

        public override int SettingsIndex => 1;

        public override bool Applies(bool isTemplate, bool isContinuous)
        {
            return isContinuous;
        }

        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            return GetErrors(rows,
                settingsContext.MarkerLength.ColumnIndex,
                e => CheckDecimal(CheckLength, e),
                !settingsContext.MarkerLength.IsConstValue,
                settingsContext.MarkerLength.ConstValue,
                Resources.LengthHeading);
        }

        public override void Validate(IGridReliantSettingsAreaViewModel settingsAreaViewModel, IList<IDataRow> rows)
        {
            var setting = settingsAreaViewModel.Settings[SettingsIndex];

            if (!setting.IsChanged && !(setting.Value?.IsChanged ?? false))
            {
                return;
            }

            // Unlike the option-based default, any length that passes CheckLength is accepted
            // here, even if it is not among the setting's options.
            var columnIndex = settingsAreaViewModel.GetColumnIndex(setting.SelectedColumn);
            var errors = GetErrors(rows, columnIndex, e => CheckDecimal(CheckLength, e), setting.IsColumnSelected, setting.Value?.Value, setting.Heading);

            UpdateValidationResult(setting, errors);
        }

        /// <summary>
        /// Zero is always accepted. Any other value must lie between 2 and 150 inclusive and be a
        /// multiple of 0.25, which holds when rounding value × 4 to a whole number leaves it
        /// unchanged. For example, 10.25 gives 41 and passes, while 10.3 gives 41.2, which rounds
        /// to 41, and fails, as do 1.5 and 150.25.
        /// </summary>
        private static bool CheckLength(decimal value)
        {
            return value == 0
                ? true
                : value >= MinLength && value <= MaxLength && Math.Round(value * 4) / 4 == value;
        }
    }
}
