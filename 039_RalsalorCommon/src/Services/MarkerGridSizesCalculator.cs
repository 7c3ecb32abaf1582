/*
 * Turns grid layout settings into sizes in dots for a marker. CalculateColumnsSize and
 * CalculateRowsSize split the printable width or height (the full size less twice the margin) by
 * cumulative percentages. CalculateAutoColumnsSize measures each component's content and returns
 * dot widths, and it also rewrites the caller's column percentages to match. Content width comes
 * from CalculateComponentWidth, which dispatches on the settings type: images and barcodes use a
 * stored or computed width, text boxes are measured with a font that may first be fitted to their
 * rows' height, and disabled cells get a fixed width. 1D barcode widths come from whichever
 * injected size calculator supports the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Extensions;
using Ralsalor.Common.Models;
using Ralsalor.Common.Models.Barcodes;
using Math = System.Math;

namespace Ralsalor.Common.Services
{
    public class MarkerGridSizesCalculator : IMarkerGridSizesCalculator
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IFontStyleFactory _fontStyleFactory;
        private readonly ITextBoxComponentAutoSizeCalculator _textBoxComponentAutoSizeCalculator;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;
        private readonly ICellPaddingOffsetCalculator _cellPaddingOffsetCalculator;
        /// <summary>
        /// Candidate barcode width calculators. GetBarcodeWidth picks the one whose IsSupported
        /// accepts the settings, and its SingleOrDefault throws if more than one does.
        /// </summary>
        private readonly IEnumerable<IBarcodeSizeCalculator> _barcodeSizeCalculators;
        /// <summary>
        /// Per-type barcode metadata, looked up with Single by code type, so each 1D code type
        /// measured needs exactly one entry.
        /// </summary>
        private readonly IEnumerable<IBarcodeInfo> _barcodeInfos;

        /// <summary>
        /// Horizontal text widths are multiplied by these factors, so a Narrow font takes half the
        /// measured width. A FontWidth missing from the map makes the lookup in
        /// CalculateComponentWidth throw.
        /// </summary>
        private readonly IDictionary<FontWidth, decimal> _fontScaleMap = new Dictionary<FontWidth, decimal>
        {
            { FontWidth.Standard, 1M },
            { FontWidth.SemiNarrow, 0.75M },
            { FontWidth.Narrow, 0.5M },
        };

        public MarkerGridSizesCalculator(
            IImageSizeCalculator imageSizeCalculator,
            IFontStyleFactory fontStyleFactory,
            IEnumerable<IBarcodeSizeCalculator> barcodeSizeCalculators,
            IEnumerable<IBarcodeInfo> barcodeInfos,
            ITextBoxComponentAutoSizeCalculator textBoxComponentAutoSizeCalculator,
            ICellDimensionBuilder cellDimensionBuilder,
            ICellPaddingOffsetCalculator cellPaddingOffsetCalculator)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _fontStyleFactory = fontStyleFactory;
            _barcodeSizeCalculators = barcodeSizeCalculators;
            _barcodeInfos = barcodeInfos;
            _textBoxComponentAutoSizeCalculator = textBoxComponentAutoSizeCalculator;
            _cellDimensionBuilder = cellDimensionBuilder;
            _cellPaddingOffsetCalculator = cellPaddingOffsetCalculator;
        }

        /// <summary>
        /// Converts percentage column widths into dots. Each column is the rounded cumulative
        /// position minus the dots already given out, so rounding errors do not pile up: 100 dots
        /// with 33.33, 33.33, 33.34 give 33, then 34 (67 - 33), then 33. Math.Round on decimal
        /// rounds halves to even. The last column absorbs any gap to the total, so percentages not
        /// summing to 100 still fill the width. Columns must not be empty.
        /// </summary>
        public IList<int> CalculateColumnsSize(decimal width, decimal marginLeftInMm, IList<decimal> columns, IResolution resolution)
        {
            // Truncated, not rounded, to whole dots.
            var componentWidthInDots = (int)((width - 2 * marginLeftInMm) * resolution.DotsPerMillimeter);
            var columnWidths = new List<int>();

            var percent = 0M;
            foreach (var columnWidth in columns)
            {
                percent += columnWidth;
                var currentColumnWidth = (int)Math.Round((percent * componentWidthInDots) / 100) - columnWidths.Sum();
                columnWidths.Add(currentColumnWidth);
            }

            var calculatedApproximateWidth = columnWidths.Sum();
            columnWidths[columnWidths.Count - 1] += componentWidthInDots - calculatedApproximateWidth;
            return columnWidths;
        }

        /// <summary>
        /// Returns the stored BarcodeWidth unless a size calculator supports the settings and they
        /// are 1D settings. In that case the width is computed from the marker's text for this
        /// component, or from the type's placeholder when there is no text. The type's DefaultValue
        /// is used instead when CheckValue rejects the text.
        /// </summary>
        private int GetBarcodeWidth(
            IBarcodeSettings settings,
            IList<IGridComponentSettings> components,
            IEnumerable<ITextModelBase> markerData,
            IResolution resolution)
        {
            var barcodeSizeCalculator = _barcodeSizeCalculators.SingleOrDefault(calculator => calculator.IsSupported(settings));
            if (barcodeSizeCalculator == null || !(settings is IBarcode1DSettings barcodeSettings))
            {
                return settings.BarcodeWidth;
            }

            var barcodeInfo = _barcodeInfos.Single(info => info.BarcodeType == barcodeSettings.CodeType);
            var textModel = markerData.SingleOrDefault(model => model.Id == settings.Id) ?? new TextModel(barcodeInfo.PlaceholderValue);
            var validCodeValue = barcodeInfo.CheckValue(textModel.JoinedValue, barcodeSettings).Success
                ? textModel.JoinedValue
                : barcodeInfo.DefaultValue;

            return barcodeSizeCalculator.CalculateWidth(barcodeSettings.ModuleSize, barcodeSettings.DoNotRenderChecksum, validCodeValue);
        }

        /// <summary>
        /// Sizes columns to content. Each component with positive spans is measured and its width
        /// is split evenly over its spanned columns, rounded up, so 101 dots over 2 columns gives
        /// 51 each. Every column keeps the largest share it receives. Col plus ColSpan must stay
        /// below columnsNumber. At least one column must end with a non-zero width, or the
        /// percentage division fails.
        /// </summary>
        public IList<int> CalculateAutoColumnsSize(
            IList<IGridComponentSettings> components,
            IList<ITextModelBase> markerData,
            int columnsNumber,
            IList<decimal> columnsPercentages,
            IResolution resolution,
            IList<decimal> rows,
            decimal height)
        {
            var columnsSize = new int[columnsNumber];

            foreach (var component in from IGridComponentSettings x in components where x.ColSpan > 0 && x.RowSpan > 0 select x)
            {
                var gridComponentWidth = (int)Math.Ceiling((double)CalculateComponentWidth(component, components, markerData, resolution, rows, height) / component.ColSpan);

                for (var i = 0; i < component.ColSpan; i++)
                {
                    columnsSize[component.Col + i] = Math.Max(gridComponentWidth, columnsSize[component.Col + i]);
                }
            }

            var totalWidth = columnsSize.Sum();

            for (var index = 0; index < columnsSize.Length; index++)
            {
                var percentage = Math.Round((decimal)columnsSize[index] / totalWidth * 100, 4);
                // Overwrites the caller's list with each column's share of the total, rounded to
                // four places, while the dot widths are what is returned.
                columnsPercentages[index] = percentage;
            }

            var columnPercentageSumWithoutLastColumn = columnsPercentages.Sum();
            // Adding the gap between 100 and the rounded sum to the last entry makes the list
            // total exactly 100. Three equal columns give 33.3333 each, and the last becomes
            // 33.3334.
            columnsPercentages[columnsPercentages.Count - 1] += 100 - columnPercentageSumWithoutLastColumn;

            return columnsSize;
        }

        /// <summary>
        /// Returns one component's needed width in dots, including the left padding offset rounded
        /// up. Orientations other than horizontal or horizontal mirrored are treated as rotated, so
        /// the component's height stands in for its width. Settings types other than image,
        /// barcode, text box or disabled throw NotSupportedException.
        /// </summary>
        private int CalculateComponentWidth(
            IGridComponentSettings gridComponent,
            IList<IGridComponentSettings> components,
            IList<ITextModelBase> markerData,
            IResolution resolution,
            IList<decimal> rows,
            decimal height)
        {
            var paddingLeft = _cellPaddingOffsetCalculator.CalculateHorizontalOffset(gridComponent, components, resolution);

            if (gridComponent is IImageSettings image)
            {
                return (IsHorizontally(image.Orientation) ? image.ImageWidth : image.ImageHeight) + (int)Math.Ceiling(paddingLeft);
            }

            if (gridComponent is IBarcodeSettings barcode)
            {
                return (IsHorizontally(barcode.Orientation) ? GetBarcodeWidth(barcode, components, markerData, resolution) : barcode.BarcodeHeight) + (int)Math.Ceiling(paddingLeft);
            }

            // Truncated to an int, so a fractional dot density rounds down for the buffer, the
            // disabled width and the final rounding.
            var dotsPerMillimeter = (int)resolution.DotsPerMillimeter;

            if (gridComponent is ITextBoxSettings textBoxComponent)
            {
                var model = markerData.SingleOrDefault(m => m.Id == textBoxComponent.Id) ?? new TextModel(null);

                var fontStyle = _fontStyleFactory.CreateFor(textBoxComponent, resolution);
                // A zero font size means auto-size, so the font is fitted to the height of the
                // text box's rows. For example, spanned rows of 20% and 30%, a 50 mm height and 8
                // dots per mm give 50% of 50 mm, which is 25 mm or 200 dots.
                if (fontStyle.FontSizeInMm == default(double))
                {
                    var heightInDots = (int)(rows.Skip(textBoxComponent.Row).Take(textBoxComponent.RowSpan).Sum() * height / 100 * dotsPerMillimeter);
                    // A width of int.MaxValue leaves only the height to limit the fitted font. The
                    // result is written back into fontStyle before the text is measured.
                    var cellDimension = new CellDimension(int.MaxValue, heightInDots, default(int), default(int));
                    var cellSizeWithPaddings = _cellDimensionBuilder.CreateFor(cellDimension, textBoxComponent, components);
                    var fontSize = _textBoxComponentAutoSizeCalculator.RecalculateFontSize(textBoxComponent, model, fontStyle, cellSizeWithPaddings, true);

                    fontStyle.FontSizeInMm = (double)fontSize;
                }

                var textSize = _imageSizeCalculator.CalculateTextSize(model, fontStyle);

                var orientation = textBoxComponent.Orientation;
                var textWidth = IsHorizontally(orientation) ? (int)Math.Ceiling(textSize.Width) : (int)Math.Ceiling(textSize.Height);
                textWidth += (int)Math.Ceiling(paddingLeft);

                //// Add small buffer size which protects the text from being cut for different resolutions.
                textWidth += dotsPerMillimeter * 3 / 2;

                // The factor is applied after padding and buffer are added, so it scales them too.
                // With Narrow, 100 dots become 50, and the result is then rounded up to a whole
                // millimetre: at 8 dots per mm, 203 becomes 208.
                if (IsHorizontally(orientation))
                {
                    textWidth = (int)Math.Ceiling(textWidth * _fontScaleMap[textBoxComponent.FontWidth]);
                }

                // Round up the width to the closest multiple of dots per millimeter.
                return textWidth % dotsPerMillimeter == 0 ? textWidth : textWidth + (dotsPerMillimeter - textWidth % dotsPerMillimeter);
            }

            if (gridComponent is IDisabledSettings)
            {
                // Disabled cells reserve a fixed 2 mm.
                return 2 * dotsPerMillimeter;
            }

            throw new NotSupportedException($"Unable to calculate for: {gridComponent.GetType().Name}.");
        }

        private int GetPaddingSizeFor(ICellSideFeatures cellSideFeatures, IResolution resolution)
        {
            if (cellSideFeatures.Type == FrameLineType.None || cellSideFeatures.Padding == null || cellSideFeatures.Padding < 0.25M)
            {
                return 0;
            }

            return (int)(cellSideFeatures.Padding.Value * resolution.DotsPerMillimeter);
        }

        /// <summary>
        /// Horizontal and HorizontalMirrored count as horizontal, and every other orientation swaps
        /// width and height in the measurements above.
        /// </summary>
        private static bool IsHorizontally(Orientation orientation) => orientation == Orientation.Horizontal || orientation == Orientation.HorizontalMirrored;

        /// <summary>
        /// Uses the same cumulative rounding as CalculateColumnsSize, over the height less the top
        /// margin on both sides. The last row absorbs the remainder, and rows must not be empty.
        /// </summary>
        public IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows, IResolution resolution)
        {
            var locationInDots = (int)((height - 2 * marginTopInMm) * resolution.DotsPerMillimeter);
            var rowHeights = new List<int>();

            var percent = 0M;
            foreach (var rowHeight in rows)
            {
                percent += rowHeight;
                var currentRow = (int)Math.Round(percent * locationInDots / 100) - rowHeights.Sum();
                rowHeights.Add(currentRow);
            }

            var calculatedApproximateHeight = rowHeights.Sum();
            rowHeights[rowHeights.Count - 1] += locationInDots - calculatedApproximateHeight;

            return rowHeights;
        }
    }
}
