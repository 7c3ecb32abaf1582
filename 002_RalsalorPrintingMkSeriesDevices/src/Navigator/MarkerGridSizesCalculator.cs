/*
 * Turns frame dimensions and row or column percentages into integer pixel sizes. When the frame
 * has no fixed width, it measures the content to derive column widths instead. Fixed sizes are
 * split by cumulative rounding, so the parts always add up to the available pixels. Auto sizing
 * gives each column the widest share of any component spanning it, and writes the resulting
 * percentages back into the list it was given. Each component's width depends on its settings
 * type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Factories;
using Ralsalor.Printing.MkSeriesDevices.Services;
using FontStyle = Ralsalor.Printing.MkSeriesDevices.Services.FontStyle;
namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class MarkerGridSizesCalculator : IMarkerGridSizesCalculator
    {
        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IFontStyleFactory _fontStyleFactory;
        /// <summary>
        /// This is the multiplier applied to measured text width for each FontWidth value. A
        /// FontWidth missing from the map throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<FontWidth, decimal> _fontScaleMap = new Dictionary<FontWidth, decimal>
                                                                             {
                                                                                 {FontWidth.Normal, 1M},
                                                                                 {FontWidth.Narrow, 0.75M},
                                                                                 {FontWidth.Wide, 0.5M},
                                                                             };

        public MarkerGridSizesCalculator(IImageSizeCalculator imageSizeCalculator, IFontStyleFactory fontStyleFactory)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _fontStyleFactory = fontStyleFactory;
        }


        /// <summary>
        /// Each column gets the rounded pixel position of its cumulative percentage, minus the
        /// columns before it, so rounding errors do not pile up. For 100 px and 33.3, 33.3, 33.4
        /// this gives 33, 67 - 33 = 34 and 100 - 67 = 33. The last column absorbs any difference
        /// when the percentages do not total 100. columns must not be empty.
        /// </summary>
        public IList<int> CalculateColumnsSize(decimal width, decimal marginLeftInMm, IList<decimal> columns)
        {
            var widthPx = (int)((width - 2 * marginLeftInMm) * new decimal(12));

            var sizes = new List<int>();
            var totalSizes = 0M;

            foreach (var column in columns)
            {
                totalSizes += column;
                var widthValue = (int)Math.Round(totalSizes * widthPx / 100) - sizes.Sum();
                sizes.Add(widthValue);
            }
            var sum = sizes.Sum();
            sizes[sizes.Count - 1] += (widthPx - sum);

            return sizes;
        }

        /// <summary>
        /// Components with a span of 0 are skipped. A component's width is split evenly over its
        /// columns, rounded up, and each column keeps the largest share it receives. Col plus
        /// ColSpan must stay within columnsNumber. The returned values are content pixel widths,
        /// not frame widths.
        /// </summary>
        public IList<int> CalculateAutoColumnsSize(IList<IGridComponentSettings> components,
                                                   IList<TextModel> markerData,
                                                   int columnsNumber,
                                                   IList<decimal> columnsPercentages)
        {
            var widthTable = new int[columnsNumber];

            var gridComponents = components.Where(x => x.ColSpan > 0 && x.RowSpan > 0);
            foreach (var gridComponent in gridComponents)
            {
                var singleCellInMultiCellWidth = (int)Math.Ceiling(CalculateComponentWidth(gridComponent,
                                               markerData) / (double)gridComponent.ColSpan);

                for (var multiColumn = 0; multiColumn < gridComponent.ColSpan; multiColumn++)
                {
                    widthTable[gridComponent.Col + multiColumn] = Math.Max(singleCellInMultiCellWidth,
                                                     widthTable[gridComponent.Col + multiColumn]);
                }
            }

            var columnsSize = widthTable.Sum();

            // Percentages are rounded to one decimal, and the last one absorbs the remainder:
            // three columns of 10 px give 33.3, 33.3 and 33.4.
            for (var column = 0; column < widthTable.Length; column++)
            {
                var componentWidth = Math.Round((decimal) widthTable[column]/(decimal) columnsSize * 100, 1);
                columnsPercentages[column] = componentWidth;
            }

            var sum = columnsPercentages.Sum();
            columnsPercentages[columnsPercentages.Count - 1] += (100 - sum);

            return widthTable;
        }

        /// <summary>
        /// The type checks run in order, so settings implementing more than one of these interfaces
        /// are measured by the first match. A vertical image or barcode uses its height as the
        /// width across the column.
        /// </summary>
        private int CalculateComponentWidth(IGridComponentSettings gridComponent, IList<TextModel> markerData)
        {
            var imageComponent = gridComponent as IImageSettings;
            if (imageComponent != null)
            {
                return IsHorizontally(imageComponent.Orientation)
                           ? imageComponent.ImageWidth
                           : imageComponent.ImageHeight;
            }

            var barcodeComponent = gridComponent as IBarcodeSettings;
            if (barcodeComponent != null)
            {
                return IsHorizontally(barcodeComponent.Orientation)
                           ? barcodeComponent.BarcodeWidth
                           : barcodeComponent.BarcodeHeight;
            }

            var textBoxComponent = gridComponent as ITextBoxSettings;
            if (textBoxComponent != null)
            {
                // The text is taken from the marker data entry with the same Id, or is null if
                // none matches.
                var text = markerData.FirstOrDefault(x => x.Id == textBoxComponent.Id)?.Value;
                
                var fontStyle = _fontStyleFactory.CreateFor(textBoxComponent);
                var fontArea = _imageSizeCalculator.CalculateSize(fontStyle, text);

                var textWidth = IsHorizontally(textBoxComponent.Orientation) ? fontArea.FontWidthPx : fontArea.FontHeightPx;
                textWidth = (int) Math.Ceiling(textWidth*_fontScaleMap[textBoxComponent.FontWidth]);
                // The width is rounded up to the next multiple of 3: 40 becomes 42, and 42 stays
                // 42.
                return textWidth % 3 == 0
                           ? textWidth
                           : textWidth + (3 - textWidth % 3);
            }

            if (gridComponent is IDisabledSettings)
            {
                return 24;
            }
            
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Unable to calculate for: {0}.", gridComponent.GetType().Name)); 
        }

        private static bool IsHorizontally(Orientation orientation)
        {
            return orientation == Orientation.Horizontal || orientation == Orientation.HorizontalFlip;
        }

        /// <summary>
        /// Uses the same cumulative split as CalculateColumnsSize, over the height minus the top
        /// margin on both sides.
        /// </summary>
        public IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows)
        {
            var heightPx = (int)((height - 2 * marginTopInMm) * new decimal(12));

            var sizes = new List<int>();
            var totalSizes = 0M;

            foreach (var row in rows)
            {
                totalSizes += row;
                var heightValue = (int)Math.Round(totalSizes * heightPx / 100) - sizes.Sum();
                
                sizes.Add(heightValue);
            }
            var sum = sizes.Sum();
            sizes[sizes.Count - 1] += (heightPx - sum);

            return sizes;
        }
    }
}
