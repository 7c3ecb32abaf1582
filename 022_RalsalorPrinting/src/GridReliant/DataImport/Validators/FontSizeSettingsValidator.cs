/*
 * Validates the font size setting in two different ways. GetErrors, working from a settings
 * context, accepts only the entries of FontSettings.FontSizes as formatted in the current culture,
 * and accepts anything when the constant is "1". Validate instead parses each value as a decimal
 * and applies CheckFontSize, so it also allows sizes outside that list.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public class FontSizeSettingsValidator : DataImportSettingsValidatorBase, IDataImportSettingsValidator
    {
        public IList<string> GetErrors(IList<IDataRow> rows, IGridReliantSettingsContext settingsContext)
        {
            // Sizes are turned into strings once, so row text can be compared to them directly as
            // text.
            var constSizes = FontSettings.FontSizes.Select(e => e.ToString(CultureInfo.CurrentCulture)).ToList();

            return GetErrors(rows,
                settingsContext.FontSize.ColumnIndex,
                e => constSizes.Contains(e) || (settingsContext.FontSize.IsConstValue && settingsContext.FontSize.ConstValue == "1"), 
                !settingsContext.FontSize.IsConstValue,
                settingsContext.FontSize.ConstValue,
                Resources.FontSizeSettingsHeading);
        }

        public override int SettingsIndex => 3;

        public override void Validate(IGridReliantSettingsAreaViewModel settingsAreaViewModel, IList<IDataRow> rows)
        {
            var setting = settingsAreaViewModel.Settings[SettingsIndex];

            if (!setting.IsChanged && !(setting.Value?.IsChanged ?? false))
            {
                return;
            }

            var columnIndex = settingsAreaViewModel.GetColumnIndex(setting.SelectedColumn);

            // The base option lookup is replaced by a numeric check on each parsed value.
            var errors = GetErrors(rows, columnIndex, e => CheckDecimal(CheckFontSize, e), setting.IsColumnSelected, setting.Value?.Value, setting.Heading);

            UpdateValidationResult(setting, errors);
        }

        /// <summary>
        /// Accepts values above 1 and the exact values -1 and 0. For example, 1.5 passes, while 1
        /// and 0.5 fail.
        /// </summary>
        private static bool CheckFontSize(decimal value)
        {
            return (value > 1) || (value == -1) || (value == 0);
        }
    }
}
