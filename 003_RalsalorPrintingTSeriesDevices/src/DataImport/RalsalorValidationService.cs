/*
 * Checks marker import settings in two ways. Validate(rows, view model) checks the view model's
 * markers in place and stores the messages in each marker. Validate(rows, context) and GetErrors
 * run a list of context validators against an IRalsalorSettingsContext and report pass/fail or
 * messages. Both routes end in the same shared checks: a numeric range, a width rule, font sizes
 * supplied by the derived class, or enum membership. Each check runs over one constant value or
 * over the bound column of every data row, and builds one message per bad value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.DataImport;
using Ralsalor.Printing.TSeriesDevices.Properties;

namespace Ralsalor.Printing.TSeriesDevices.DataImport
{
    public abstract class RalsalorValidationService : IRalsalorValidationService
    {
        /// <summary>
        /// Quantity is accepted as an integer from 1 to 999 inclusive.
        /// </summary>
        private const int MinQuantity = 1;
        private const int MaxQuantity = 999;
        private const decimal MinWidth = 2;
        private const decimal MaxWidth = 150;
        /// <summary>
        /// A width of 0 is always accepted, even though it lies below MinWidth.
        /// </summary>
        private const decimal AutoWidth = 0;
        /// <summary>
        /// Must equal the number of settings that RalsalorSettingsAreaViewModel creates. On any
        /// other count, Validate does nothing at all.
        /// </summary>
        private const int SettingsCount = 8;

        /// <summary>
        /// Nine static validators, run in this order. GetErrors returns its messages in the same
        /// order, with at most one message per validator.
        /// </summary>
        private static readonly IList<Func<IList<IDataRow>, IRalsalorSettingsContext, IList<string>>> DefaultValidators =
            new List<Func<IList<IDataRow>, IRalsalorSettingsContext, IList<string>>>
            {
                ValidateRow1FromSettingsContext,
                ValidateQuantitySettingsContext,
                ValidateWidthSettingsContext,
                ValidateOrientationSettingsContext,
                ValidateFontWidthSettingsContext,
                ValidateFrameSettingsContext,
                ValidateAlignmentSettingsContext,
                ValidateSpacingSettingsContext,
                ValidateMarginSettingsContext
            };

        /// <summary>
        /// A per-instance copy of DefaultValidators, with the font-size check added last by the
        /// constructor. That check needs the instance's FontSizes, so it cannot be in the static
        /// list. The list holds ten validators in total.
        /// </summary>
        private readonly IList<Func<IList<IDataRow>, IRalsalorSettingsContext, IList<string>>> _validators;

        /// <summary>
        /// The exact sizes a font size may have. Matching uses decimal equality, so "10.0" and "10"
        /// both match 10.
        /// </summary>
        protected abstract decimal[] FontSizes { get; }

        protected RalsalorValidationService()
        {
            _validators = new List<Func<IList<IDataRow>, IRalsalorSettingsContext, IList<string>>>(DefaultValidators);
            _validators.Add(ValidateFontSize);
        }

        public void Validate(IList<IDataRow> rows,
            IRalsalorSettingsAreaViewModel settingsAreaViewModel)
        {
            var countSettings = settingsAreaViewModel.CountSettings;
            var settings = settingsAreaViewModel.Settings;

            // Returns without touching any marker when the view model lacks a count marker or does
            // not hold exactly eight format markers.
            if (settings.Count != SettingsCount || countSettings == null)
            {
                return;
            }

            // These indexes follow the order in which
            // RalsalorSettingsAreaViewModel.GetInitialSettings builds its list.
            var widthSettings = settings[0];
            var frameSettings = settings[1];
            var orientationSettings = settings[2];
            var alignmentSettings = settings[3];
            var fontSettings = settings[4];
            var fontWidthSettings = settings[5];
            var spacingSettings = settings[6];
            var marginSettings = settings[7];

            // Row1 is checked every time; the other markers are checked only when they have
            // changed.
            ValidateRow1(settingsAreaViewModel.Row1Settings);
            ValidateQuantity(countSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(countSettings.SelectedColumn),
                MinQuantity,
                MaxQuantity);
            ValidateWidth(widthSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(widthSettings.SelectedColumn));
            ValidateFontSize(fontSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(fontSettings.SelectedColumn));
            ValidateFrame(frameSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(frameSettings.SelectedColumn));
            // Orientation must be an integer from 0 to 2. It goes through the same parse-and-range
            // rule as quantity.
            ValidateOrientation(orientationSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(orientationSettings.SelectedColumn),
                0,
                2);
            ValidateAlignment(alignmentSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(alignmentSettings.SelectedColumn));
            // Font width is checked with the orientation routine, allowing only the integers 0 and
            // 1.
            ValidateOrientation(fontWidthSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(fontWidthSettings.SelectedColumn),
                0,
                1);
            ValidateFontSpacing(spacingSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(spacingSettings.SelectedColumn));
            ValidateMargin(marginSettings,
                rows,
                settingsAreaViewModel.GetColumnIndex(marginSettings.SelectedColumn));
        }

        /// <summary>
        /// Stops at the first validator that returns any message, so later validators do not run
        /// once one has failed.
        /// </summary>
        public bool Validate(IList<IDataRow> rows, IRalsalorSettingsContext ralsalorSettingsContext)
        {
            foreach (var validator in _validators)
            {
                var errors = validator(rows, ralsalorSettingsContext);
                if (errors.Count > 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs every validator and keeps the first message of each. A validator that passes yields
        /// null from FirstOrDefault, and those nulls are removed below.
        /// </summary>
        public IList<string> GetErrors(IList<IDataRow> rows, IRalsalorSettingsContext ralsalorSettingsContext)
        {
            var result = new List<string>();
            foreach (var validator in _validators)
            {
                result.Add(validator(rows, ralsalorSettingsContext)?.FirstOrDefault());
            }

            result.RemoveAll(x => x == null);

            return result;
        }

        /// <summary>
        /// Fails only for a constant Row1 that is null or empty. A Row1 bound to a column passes
        /// without any check here.
        /// </summary>
        private static IList<string> ValidateRow1FromSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext ralsalorSettingsContext)
        {
            var context = ralsalorSettingsContext.Row1;
            if (context != null && context.IsConstValue && string.IsNullOrEmpty(context.ConstValue))
            {
                return new List<string> { Resources.Row1EmptyError };
            }

            return new List<string>();
        }

        private static IList<string> ValidateQuantitySettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var quantityContext = context.Quantity;
            if (quantityContext == null)
            {
                return new List<string>();
            }

            // Messages from context checks use an empty column name, because the context carries
            // no heading.
            return ValidateQuantity(rows,
                quantityContext.ColumnIndex,
                MinQuantity,
                MaxQuantity,
                !quantityContext.IsConstValue,
                quantityContext.ConstValue,
                string.Empty);
        }

        private static IList<string> ValidateWidthSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var widthContext = context.Width;
            if (widthContext == null)
            {
                return new List<string>();
            }

            return ValidateWidth(rows,
                widthContext.ColumnIndex,
                !widthContext.IsConstValue,
                widthContext.ConstValue,
                string.Empty);
        }

        /// <summary>
        /// An instance method, unlike its neighbours, because it reads the abstract FontSizes.
        /// </summary>
        private IList<string> ValidateFontSize(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var fontSizeContext = context.FontSize;
            if (fontSizeContext == null)
            {
                return new List<string>();
            }

            return ValidateFontSize(rows,
                fontSizeContext.ColumnIndex,
                !fontSizeContext.IsConstValue,
                fontSizeContext.ConstValue,
                string.Empty);
        }

        private static IList<string> ValidateOrientationSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var orientationContext = context.Orientation;
            if (orientationContext == null)
            {
                return new List<string>();
            }

            // Orientation in a context uses the quantity range check with the bounds 0 to 2.
            return ValidateQuantity(
                rows,
                orientationContext.ColumnIndex,
                0,
                2,
                !orientationContext.IsConstValue,
                orientationContext.ConstValue,
                string.Empty);
        }

        private static IList<string> ValidateFontWidthSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var fontWidthContext = context.FontWidth;
            if (fontWidthContext == null)
            {
                return new List<string>();
            }

            // Font width in a context accepts only 0 or 1.
            return ValidateQuantity(
                rows,
                fontWidthContext.ColumnIndex,
                0,
                1,
                !fontWidthContext.IsConstValue,
                fontWidthContext.ConstValue,
                string.Empty);
        }

        private static IList<string> ValidateFrameSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var frameContext = context.Frame;
            if (frameContext == null)
            {
                return new List<string>();
            }

            return ValidateEnum(
                typeof(FrameType),
                rows,
                frameContext.ColumnIndex,
                !frameContext.IsConstValue,
                frameContext.ConstValue,
                string.Empty);
        }

        private static IList<string> ValidateAlignmentSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var alignmentContext = context.Alignment;
            if (alignmentContext == null)
            {
                return new List<string>();
            }

            return ValidateEnum(
                typeof(Alignment),
                rows,
                alignmentContext.ColumnIndex,
                !alignmentContext.IsConstValue,
                alignmentContext.ConstValue,
                string.Empty);
        }

        private static IList<string> ValidateSpacingSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var spacingContext = context.FontSpacing;
            if (spacingContext == null)
            {
                return new List<string>();
            }

            return ValidateEnum(
                typeof(Spacing),
                rows,
                spacingContext.ColumnIndex,
                !spacingContext.IsConstValue,
                spacingContext.ConstValue,
                string.Empty);
        }

        private static IList<string> ValidateMarginSettingsContext(IEnumerable<IDataRow> rows,
            IRalsalorSettingsContext context)
        {
            var marginContext = context.Margin;
            if (marginContext == null)
            {
                return new List<string>();
            }

            return ValidateEnum(
                typeof(MarginMode),
                rows,
                marginContext.ColumnIndex,
                !marginContext.IsConstValue,
                marginContext.ConstValue,
                string.Empty);
        }

        /// <summary>
        /// Row1 needs either a column name or a non-empty value. The result replaces the marker's
        /// errors and IsValid flag.
        /// </summary>
        private static void ValidateRow1(IMarkerSettingsViewModel row1Settings)
        {
            if (row1Settings == null)
            {
                return;
            }

            var errors = new List<string>();

            if (string.IsNullOrEmpty(row1Settings.ColumnName) &&
                string.IsNullOrEmpty(row1Settings.Value.Value))
                errors.Add(Resources.ValidationMissingTextRowValue);

            SetErrors(row1Settings, errors);
        }

        private bool IsValidFontSize(decimal x)
        {
            return FontSizes.Contains(x);
        }

        private static bool IsValidWidth(decimal x)
        {
            // && binds tighter than ||, so 0 passes on its own. Any other value must lie from 2 to
            // 150 and be a multiple of 0.25. For 12.25, 12.25*4=49 and 49/4=12.25, so it passes.
            // For 12.3, 12.3*4=49.2, which rounds to 49, and 49/4=12.25 is not 12.3, so it fails.
            return x == AutoWidth || x >= MinWidth && x <= MaxWidth && Math.Round(x * 4) / 4 == x;
        }

        private static void ValidateQuantity(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex,
            int min,
            int max)
        {
            // A marker unchanged itself and in its value is skipped. It keeps its previous
            // ValidationErrors and IsValid.
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateQuantity(rows, columnIndex, min, max, x.IsColumnSelected, x.Value?.Value, x.Heading);

            SetErrors(x, errors);
        }

        /// <summary>
        /// Shared integer-range check, also used for orientation and font width. Anything that does
        /// not parse as an int, including null, fails, as do values outside min to max inclusive.
        /// </summary>
        private static List<string> ValidateQuantity(IEnumerable<IDataRow> rows,
            int columnIndex,
            int min,
            int max,
            bool column,
            string constValue,
            string columnName)
        {
            var values = GetDataRowValues(rows, columnIndex, column, constValue);

            var errors = new List<string>();
            // A 1-based count of checked values, so it equals the row number when checking a
            // column.
            var line = 0;

            foreach (var s in values)
            {
                line += 1;

                // With min 1 and max 999, "0", "1000", "abc" and an empty cell each add one
                // message, while "5" passes.
                if (!int.TryParse(s, out var quantity) || quantity < min || quantity > max)
                {
                    errors.Add(CreateResultTitle(s, line, column, columnName));
                }
            }

            return errors;
        }

        /// <summary>
        /// Replaces rather than adds to the marker's errors. The marker is valid exactly when the
        /// new list is empty.
        /// </summary>
        private static void SetErrors(IMarkerSettingsViewModel marker, ICollection<string> errors)
        {
            marker.ValidationErrors.Clear();
            foreach (var e in errors)
            {
                marker.ValidationErrors.Add(e);
            }

            marker.IsValid = errors.Count == 0;
        }

        /// <summary>
        /// A constant value is reported with its value and column name only. A column value also
        /// reports its line number, so a bad cell "0" in the third row gives WrongLineFormat with
        /// 3, "0" and the heading.
        /// </summary>
        private static string CreateResultTitle(string s, int line, bool columnSelected, string columnName)
        {
            if (!columnSelected)
            {
                return string.Format(CultureInfo.CurrentCulture, Resources.WrongValueFormat, s, columnName);
            }

            return string.Format(CultureInfo.CurrentCulture, Resources.WrongLineFormat, line, s, columnName);
        }

        private static void ValidateWidth(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex)
        {
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateWidth(rows, columnIndex, x.IsColumnSelected, x.Value?.Value, x.Heading);

            SetErrors(x, errors);
        }

        private static List<string> ValidateWidth(IEnumerable<IDataRow> rows,
            int columnIndex,
            bool column,
            string constValue,
            string columnName)
        {
            var values = GetDataRowValues(rows, columnIndex, column, constValue);

            var errors = new List<string>();
            var line = 0;

            foreach (var s in values)
            {
                line += 1;

                // decimal.TryParse here uses the current culture, so the decimal separator depends
                // on the user's settings.
                if (!decimal.TryParse(s, out var width) || !IsValidWidth(width))
                {
                    errors.Add(CreateResultTitle(s, line, column, columnName));
                }
            }

            return errors;
        }

        private List<string> ValidateFontSize(IEnumerable<IDataRow> rows,
            int columnIndex,
            bool column,
            string constValue,
            string columnName)
        {
            var values = GetDataRowValues(rows, columnIndex, column, constValue);

            var errors = new List<string>();
            var line = 0;

            foreach (var s in values)
            {
                line += 1;

                if (!decimal.TryParse(s, out var size) || !IsValidFontSize(size))
                {
                    errors.Add(CreateResultTitle(s, line, column, columnName));
                }
            }

            return errors;
        }

        private void ValidateFontSize(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex)
        {
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateFontSize(rows, columnIndex, x.IsColumnSelected, x.Value?.Value, x.Heading);

            SetErrors(x, errors);
        }

        private static void ValidateOrientation(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex,
            int min,
            int max)
        {
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateQuantity(rows, columnIndex, min, max, x.IsColumnSelected, x.Value?.Value, x.Heading);

            SetErrors(x, errors);
        }

        private static void ValidateFrame(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex)
        {
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateEnum(
                typeof(FrameType),
                rows,
                columnIndex,
                x.IsColumnSelected,
                x.Value?.Value,
                x.Heading);

            SetErrors(x, errors);
        }

        private static void ValidateAlignment(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex)
        {
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateEnum(
                typeof(Alignment),
                rows,
                columnIndex,
                x.IsColumnSelected,
                x.Value?.Value,
                x.Heading);

            SetErrors(x, errors);
        }

        private static void ValidateFontSpacing(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex)
        {
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateEnum(
                typeof(Spacing),
                rows,
                columnIndex,
                x.IsColumnSelected,
                x.Value?.Value,
                x.Heading);

            SetErrors(x, errors);
        }

        private static void ValidateMargin(IMarkerSettingsViewModel x,
            IEnumerable<IDataRow> rows,
            int columnIndex)
        {
            if (!x.IsChanged && !(x.Value?.IsChanged ?? false))
            {
                return;
            }

            var errors = ValidateEnum(
                typeof(MarginMode),
                rows,
                columnIndex,
                x.IsColumnSelected,
                x.Value?.Value,
                x.Heading);

            SetErrors(x, errors);
        }

        /// <summary>
        /// Accepts only integer text that equals a value defined in enumType. Names fail because
        /// only int parsing is tried, and so does any number the enum does not define.
        /// </summary>
        private static List<string> ValidateEnum(Type enumType,
            IEnumerable<IDataRow> rows,
            int columnIndex,
            bool column,
            string constValue,
            string columnName)
        {
            var values = GetDataRowValues(rows, columnIndex, column, constValue);

            var errors = new List<string>();
            var line = 0;

            foreach (var s in values)
            {
                line += 1;

                if (!int.TryParse(s, out var size) || !Enum.IsDefined(enumType, size))
                {
                    errors.Add(CreateResultTitle(s, line, column, columnName));
                }
            }

            return errors;
        }

        /// <summary>
        /// Produces the values to check: a one-item list with the constant when no column is bound,
        /// or otherwise the cell at columnIndex from every row. When a column is bound, columnIndex
        /// must be a valid index into every row's RowData.
        /// </summary>
        private static IEnumerable<string> GetDataRowValues(IEnumerable<IDataRow> rows,
            int columnIndex,
            bool column,
            string constValue)
        {
            if (!column)
            {
                return new List<string> { constValue };
            }

            // An empty row list yields no values, so a column-bound setting then produces no
            // errors.
            return rows.Select(x => x.RowData[columnIndex]).ToList();
        }
    }
}
