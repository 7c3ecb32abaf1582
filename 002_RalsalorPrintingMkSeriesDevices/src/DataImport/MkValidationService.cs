/*
 * Checks marker import settings against imported data rows in two forms. The first Validate works
 * on a settings view model. It checks that editable text components are filled, then validates
 * count, marker length, font size and the option settings, and writes messages into each setting's
 * ValidationErrors and IsValid. The second Validate works on a settings context and only returns
 * true or false, stopping at the first setting that has an error. Both forms share GetErrors,
 * which tests either the chosen column's value in every row or a single constant value, using the
 * same integer and decimal range checks.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.MkSeriesDevices.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ralsalor.Printing.MkSeriesDevices.DataImport
{
    public class MkValidationService : IMkValidationService
    {
        /// <summary>
        /// Inclusive limits that CorrectWidth applies to any nonzero width.
        /// </summary>
        private static readonly decimal MinWidth = 2;
        private static readonly decimal MaxWidth = 150;
        /// <summary>
        /// Inclusive range for the count value, used by both Validate forms.
        /// </summary>
        private const int MinCount = 1;
        private const int MaxCount = 999;

        /// <summary>
        /// Results are written into the setting view models, not returned. A setting whose own
        /// IsChanged and its value's IsChanged are both false keeps its earlier validation result.
        /// </summary>
        public void Validate(IList<IDataRow> rows, IMkSettingsAreaViewModel settingsAreaViewModel)
        {
            var vinSettings = settingsAreaViewModel.EditableComponents;
            var settings = settingsAreaViewModel.Settings;

            // Positions in Settings are fixed: 0 is count, 1 is marker length, 3 is font size and
            // the rest are option lists. The method therefore does nothing unless exactly nine
            // settings exist, and it also does nothing when there are no editable components.
            if (vinSettings.Count == 0 || settings.Count != 9)
            {
                return;
            }

            foreach (var editableSetting in vinSettings)
            {
                ValidateSettingsNotEmpty(editableSetting);
            }

            var countSettings = settings[0];
            var markerLengthSettings = settings[1];

            ValidateIntegerSettings(countSettings, rows, settingsAreaViewModel.GetColumnIndex(countSettings.SelectedColumn), MinCount, MaxCount);
            ValidateDecimalSettings(markerLengthSettings, rows, settingsAreaViewModel.GetColumnIndex(markerLengthSettings.SelectedColumn), CorrectWidth);

            // Index 3 is checked as a decimal font size; indexes 2 and 4 to 8 must match one of
            // their option values.
            for (var i = 2; i < 9; i++)
            {
                if (i == 3)
                {
                    var fontSizeSetting = settings[i];
                    ValidateDecimalSettings(fontSizeSetting, rows, settingsAreaViewModel.GetColumnIndex(fontSizeSetting.SelectedColumn), CorrectFontSize);
                }
                else
                {
                    ValidateComboSettings(settings[i], rows, settingsAreaViewModel.GetColumnIndex(settings[i].SelectedColumn));
                }
            }
        }

        private static void ValidateComboSettings(IMarkerSettingsViewModel settingsViewModel, IEnumerable<IDataRow> rows, int columnIndex)
        {
            // Returns early when neither the setting nor its value is flagged as changed, so an
            // unchanged setting keeps its previous errors.
            if (!(settingsViewModel.IsChanged || (settingsViewModel.Value?.IsChanged ?? false)))
            {
                return;
            }

            // A dictionary keyed by option value gives fast lookups; ToDictionary throws if two
            // options share the same value.
            var optionsMap = settingsViewModel.Value.Options.ToDictionary(x => x.Value, x => true);
            var errors = GetErrors(rows, columnIndex, x => x != null && optionsMap.ContainsKey(x), settingsViewModel.IsColumnSelected, settingsViewModel.Value?.Value, settingsViewModel.Heading);

            UpdateValidationResult(settingsViewModel, errors);
        }

        private static void ValidateIntegerSettings(IMarkerSettingsViewModel settingsViewModel, IEnumerable<IDataRow> rows, int columnIndex, int min, int max)
        {
            if (!(settingsViewModel.IsChanged || (settingsViewModel.Value?.IsChanged ?? false)))
            {
                return;
            }

            var errors = GetErrors(rows, columnIndex, x => CheckInteger(min, max, x), settingsViewModel.IsColumnSelected, settingsViewModel.Value?.Value, settingsViewModel.Heading);

            UpdateValidationResult(settingsViewModel, errors);
        }

        private static void ValidateDecimalSettings(IMarkerSettingsViewModel settingsViewModel, IEnumerable<IDataRow> rows, int columnIndex, Func<decimal, bool> checkRange)
        {
            if (!(settingsViewModel.IsChanged || (settingsViewModel.Value?.IsChanged ?? false)))
            {
                return;
            }

            var errors = GetErrors(rows, columnIndex, x => CheckDecimal(checkRange, x), settingsViewModel.IsColumnSelected, settingsViewModel.Value?.Value, settingsViewModel.Heading);

            UpdateValidationResult(settingsViewModel, errors);
        }

        /// <summary>
        /// Zero is always accepted; any other width must lie in 2 to 150 and be a multiple of 0.25.
        /// Example: 12.25 times four is 49, which rounds to 49 and divides back to 12.25, so it
        /// passes. 12.3 times four is 49.2, which rounds to 49 and gives 12.25, so it fails.
        /// </summary>
        private static bool CorrectWidth(decimal width)
        {
            if (width == 0)
            {
                return true;
            }

            return width >= MinWidth && width <= MaxWidth && Math.Round(width * 4) / 4 == width;
        }

        private static bool CorrectFontSize(decimal fontSize)
        {
            // Accepts any size above 1 and the single value -1; exactly 1, values from 0 to 1 and
            // every other negative value are rejected.
            return fontSize > 1 || fontSize == -1;
        }

        /// <summary>
        /// Returns one message per failing value, in row order; an empty list means valid. The
        /// index counts every row, valid or not, starting at 1, so message numbers match row
        /// positions.
        /// </summary>
        private static List<string> GetErrors(IEnumerable<IDataRow> rows, int columnIndex, Func<string, bool> isValid, bool isColumnSelected, string constValue, string heading)
        {
            var values = GetValues(rows, columnIndex, isColumnSelected, constValue);
            var errors = new List<string>();
            var index = 0;
            
            foreach (var value in values)
            {
                index++;

                if (isValid(value))
                {
                    continue;
                }

                errors.Add(CreateValidationMessage(value, index, isColumnSelected, heading));
            }

            return errors;
        }

        private static bool CheckInteger(int min, int max, string value)
        {
            // TryParse uses the current culture; empty, non-numeric or out-of-range strings all
            // fail, and both bounds are inclusive.
            return int.TryParse(value, out var number) && number >= min && number <= max;
        }

        private static bool CheckDecimal(Func<decimal, bool> checkRange, string value)
        {
            // A string that does not parse as a decimal in the current culture fails before
            // checkRange is called, so "12,5" and "12.5" are accepted or rejected depending on the
            // culture.
            return decimal.TryParse(value, out var number) && checkRange(number);
        }

        private static IEnumerable<string> GetValues(IEnumerable<IDataRow> rows, int columnIndex, bool isColumnSelected, string constValue)
        {
            // With a column selected, one value per row is read from RowData at that index.
            // Otherwise the constant is checked once, whatever the row count, and a null constant
            // reaches isValid as null.
            return isColumnSelected
                ? rows.Select(x => x.RowData[columnIndex]).ToList()
                : new List<string> { constValue };
        }
        
        private static string CreateValidationMessage(string value, int index, bool isColumnSelected, string heading)
        {
            // Column errors carry the 1-based row number; constant errors carry only the value and
            // the heading.
            return isColumnSelected
                ? string.Format(CultureInfo.CurrentCulture, Resources.WrongLineFormat, index, value, heading)
                : string.Format(CultureInfo.CurrentCulture, Resources.WrongValueFormat, value, heading);
        }

        private static void ValidateSettingsNotEmpty(IMarkerSettingsViewModel settingsToValidate)
        {
            if (settingsToValidate == null)
            {
                return;
            }

            var errors = new List<string>();

            // An error is added only when the setting is enabled and has neither a column name nor
            // a constant value. A disabled setting is always reset to valid here.
            if (string.IsNullOrEmpty(settingsToValidate.ColumnName) && string.IsNullOrEmpty(settingsToValidate.Value.Value) && settingsToValidate.IsEnabled)
            {
                errors.Add(Resources.ValidationMissingTextRowValue);
            }

            UpdateValidationResult(settingsToValidate, errors);
        }

        private static void UpdateValidationResult(IMarkerSettingsViewModel settingsViewModel, ICollection<string> errors)
        {
            // Clears earlier errors rather than appending to them, so the collection shows only
            // the latest check.
            settingsViewModel.ValidationErrors.Clear();

            foreach (var error in errors)
            {
                settingsViewModel.ValidationErrors.Add(error);
            }

            settingsViewModel.IsValid = errors.Count == 0;
        }

        /// <summary>
        /// Returns false at the first failing setting without saying which one failed. Checks run
        /// in this order: text boxes, count, then the template settings.
        /// </summary>
        public bool Validate(IList<IDataRow> rows, IMkSettingsContext settingsContext)
        {
            // A text box set to a constant with an empty value fails at once; text boxes bound to
            // columns are not checked here.
            if (settingsContext.TextBoxes.Any(x => x.IsConstValue && string.IsNullOrEmpty(x.ConstValue)))
            {
                return false;
            }

            // IsConstValue is inverted to become GetErrors' column-selected flag. The heading only
            // feeds messages, which this path discards.
            var countErrors = GetErrors(rows, settingsContext.Count.ColumnIndex, x => CheckInteger(MinCount, MaxCount, x),!settingsContext.Count.IsConstValue, settingsContext.Count.ConstValue, "Count");

            if (countErrors.Count > 0)
            {
                return false;
            }

            return ValidateTemplateSettings(rows, settingsContext);
        }

        private static bool ValidateTemplateSettings(IList<IDataRow> rows, IMkSettingsContext settingsContext)
        {
            // The "#ERROR" width that MkWinsignDataConverter writes for automatic lengths does not
            // parse as a decimal, so it fails here.
            var markerLengthErrors = GetErrors(rows, settingsContext.MarkerLength.ColumnIndex, x => CheckDecimal(CorrectWidth, x), !settingsContext.MarkerLength.IsConstValue, settingsContext.MarkerLength.ConstValue, "MarkerLength");

            if (markerLengthErrors.Count > 0)
            {
                return false;
            }

            var allowedFontFamilies = FontSettings.GetFontNamesList();
            var fontFamilyErrors = GetErrors(rows, settingsContext.FontFamily.ColumnIndex, x => allowedFontFamilies.Contains(x), !settingsContext.FontFamily.IsConstValue, settingsContext.FontFamily.ConstValue, "FontFamily");

            if (fontFamilyErrors.Count > 0)
            {
                return false;
            }

            // Allowed sizes are turned into current-culture strings and compared as text, so a
            // size written differently from its formatted form, for example with a leading zero,
            // fails even when it is numerically equal.
            var allowedFontSizes = FontSettings.FontSizes.Select(x => x.ToString(CultureInfo.CurrentCulture)).ToList();
            var fontSizeErrors = GetErrors(rows, settingsContext.FontSize.ColumnIndex, x => allowedFontSizes.Contains(x), !settingsContext.FontSize.IsConstValue, settingsContext.FontSize.ConstValue, "FontSize");

            if (fontSizeErrors.Count > 0)
            {
                return false;
            }

            // Alignment and the style flags are matched as exact strings against fixed lists;
            // alignment allows -1, 0, 2 and 3 but not 1.
            var alignmentDerrors = GetErrors(rows, settingsContext.Alignment.ColumnIndex, x => new[] { "-1", "0", "2", "3" }.Contains(x), !settingsContext.Alignment.IsConstValue, settingsContext.Alignment.ConstValue, "Alignment");

            if (alignmentDerrors.Count > 0)
            {
                return false;
            }

            var boldErrors = GetErrors(rows, settingsContext.Bold.ColumnIndex, x => new[] { "-1", "0", "1" }.Contains(x), !settingsContext.Bold.IsConstValue, settingsContext.Bold.ConstValue, "Bold");

            if (boldErrors.Count > 0)
            {
                return false;
            }

            var italicErrors = GetErrors(rows, settingsContext.Italic.ColumnIndex, x => new[] { "-1", "0", "1" }.Contains(x), !settingsContext.Italic.IsConstValue, settingsContext.Italic.ConstValue, "Italic");

            if (italicErrors.Count > 0)
            {
                return false;
            }

            var underlineErrors = GetErrors(rows, settingsContext.Underline.ColumnIndex, x => new[] { "-1", "0", "1" }.Contains(x), !settingsContext.Underline.IsConstValue, settingsContext.Underline.ConstValue, "Underline");

            if (underlineErrors.Count > 0)
            {
                return false;
            }

            return true;
        }
    }
}
