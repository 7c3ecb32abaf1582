/*
 * Holds the shared validation for data import settings. Each setting is checked either per row, by
 * reading one column, or once against a constant value, and each failure becomes a formatted
 * message stored on the setting's view model. Validate finds the setting by the subclass's
 * SettingsIndex and skips it unless the setting or its value changed. By default it accepts only
 * values listed among the value's Options. GetErrors, the Check helpers and UpdateValidationResult
 * are reused by subclasses that override Validate or that build errors from a settings context.
 */
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.GridReliant.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.DataImport.Validators
{
    public abstract class DataImportSettingsValidatorBase
    {
        public abstract int SettingsIndex { get; }

        public virtual bool Applies(bool isTemplate, bool isContinuous)
        {
            return true;
        }

        public virtual void Validate(IGridReliantSettingsAreaViewModel settingsAreaViewModel, IList<IDataRow> rows)
        {
            var setting = settingsAreaViewModel.Settings[SettingsIndex];

            // When neither the setting nor its value is marked as changed, nothing is revalidated
            // and the earlier errors stay.
            if (!setting.IsChanged && !(setting.Value?.IsChanged ?? false))
            {
                return;
            }

            var columnIndex = settingsAreaViewModel.GetColumnIndex(setting.SelectedColumn);

            // Option values become dictionary keys for the IsValid lookup, and ToDictionary throws
            // if two options share a value. When Value is null, constOptions is null, so every
            // value fails.
            var constOptions = setting.Value?.Options.ToDictionary(e => e.Value, e => true);
            var errors = GetErrors(rows, columnIndex, IsValid, setting.IsColumnSelected, setting.Value?.Value, setting.Heading);

            UpdateValidationResult(setting, errors);

            bool IsValid(string e) => e != null && constOptions?.ContainsKey(e) == true;
        }


        protected internal static List<string> GetErrors(IEnumerable<IDataRow> rows, int columnIndex, Func<string, bool> isValid, bool isColumnSelected, string constValue, string heading)
        {
            var rowValues = GetRowValues(rows, columnIndex, isColumnSelected, constValue);

            var errors = new List<string>();

            var lineIndex = 0;
            foreach (var rowValue in rowValues)
            {
                lineIndex++;
                if (!isValid(rowValue))
                {
                    errors.Add(GetErrorMessage(rowValue, lineIndex, isColumnSelected, heading));
                }
            }

            return errors;
        }

        private static IEnumerable<string> GetRowValues(IEnumerable<IDataRow> rows, int columnIndex, bool isColumnSelected, string constValue)
        {
            // A constant applies to the whole import, so it is tested once however many rows there
            // are.
            if (!isColumnSelected)
            {
                return new List<string> { constValue };
            }

            // A row too short to reach the column reads as having no value there.
            return rows.Select(r => r.RowData.Count > columnIndex ? r.RowData[columnIndex] : null).ToList();
        }

        /// <summary>
        /// The constant message has no line number, since that value did not come from a row.
        /// </summary>
        private static string GetErrorMessage(string rowModel, int lineIndex, bool isColumnSelected, string heading)
        {
            if (!isColumnSelected)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.WrongValueFormat, rowModel, heading);
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.WrongLineFormat, lineIndex, rowModel, heading);
        }

        /// <summary>
        /// TryParse uses the current culture, and unparsable text, including null, fails without
        /// calling checkRange.
        /// </summary>
        protected internal static bool CheckDecimal(Func<decimal, bool> checkRange, string value)
        {
            return decimal.TryParse(value, out var number) && checkRange(number);
        }

        /// <summary>
        /// Bounds are inclusive. Text that does not parse as an int, including null and numbers
        /// outside the int range, fails.
        /// </summary>
        protected internal static bool CheckInteger(int min, int max, string value)
        {
            return int.TryParse(value, out var number) &&
                   number >= min &&
                   number <= max;
        }

        /// <summary>
        /// Errors are replaced, not appended, so the list reflects only the latest run. IsValid is
        /// true exactly when no errors were passed in.
        /// </summary>
        protected internal static void UpdateValidationResult(IMarkerSettingsViewModel settingsViewModel, ICollection<string> errors)
        {
            settingsViewModel.ValidationErrors.Clear();
            foreach (var error in errors)
            {
                settingsViewModel.ValidationErrors.Add(error);
            }

            settingsViewModel.IsValid = errors.Count == 0;
        }
    }
}
