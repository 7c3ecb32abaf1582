/*
 * Converts a marker's dimensions and its column or row percentages into pixel sizes, and can also
 * derive column percentages from content. Fixed sizing turns the printable extent (size minus the
 * margin taken on both sides) into pixels and splits it by running percentage totals, so the parts
 * add up to the whole. Auto sizing measures each component and spreads its width over its spanned
 * columns, keeping the widest value per column. Images and barcodes give their configured size,
 * text is measured through the font style factory and image size calculator, and disabled cells
 * count as 2 mm. It then writes matching percentages back into the caller's list.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Markers.Navigator;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.GridReliant.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class MarkerGridSizesCalculator : IMarkerGridSizesCalculator
    {
        private readonly IImageSizeCalculator imageSizeCalculator;
        private readonly IFontStyleFactory fontStyleFactory;
        /// <summary>
        /// Horizontal text widths are scaled by these factors. A FontWidth missing from the map
        /// throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<FontWidth, decimal> fontWidthsMap = new Dictionary<FontWidth, decimal>
        {
            {FontWidth.Normal, 1M},
            {FontWidth.Medium, 0.75M},
            {FontWidth.Low, 0.5M}
        };

        public MarkerGridSizesCalculator(IImageSizeCalculator imageSizeCalculator, IFontStyleFactory fontStyleFactory)
        {
            this.imageSizeCalculator = imageSizeCalculator;
            this.fontStyleFactory = fontStyleFactory;
        }

        public IList<int> CalculateColumnsSize(decimal width, decimal marginLeftInMm, IList<decimal> columns, IResolution resolution)
        {
            // The left margin is subtracted twice, once per side, and the result is truncated to
            // whole pixels.
            var widthInPx = (int)((width - 2 * marginLeftInMm) * resolution.DotsPerMillimeter);
            var list = new List<int>();

            var widthPercentageSum = 0M;
            foreach (var percentage in columns)
            {
                widthPercentageSum += percentage;
                // Rounding the running total rather than each column keeps errors from piling up.
                // With widthInPx 100 and 33.3, 33.3, 33.4 the columns get 33, 67-33=34 and
                // 100-67=33. Math.Round on decimal rounds midpoints to even.
                var cellWidthInPx = (int)Math.Round(widthPercentageSum * widthInPx / 100) - list.Sum();
                list.Add(cellWidthInPx);
            }

            var columnsWidthInPxSum = list.Sum();
            // The last column absorbs any remainder so the sum always equals widthInPx, for
            // example when the percentages do not total 100. An empty columns list makes the index
            // -1 and throws.
            list[list.Count - 1] += widthInPx - columnsWidthInPxSum;
            return list;
        }

        public IList<int> CalculateAutoColumnsSize(IList<IGridComponentSettings> components, IList<TextModel> markerData, int columnsNumber, IList<decimal> columnsPercentages, IResolution resolution)
        {
            var cellsWidthInPx = new int[columnsNumber];
            // Components with a zero ColSpan or RowSpan are skipped, which also avoids dividing by
            // zero below.
            var onlyComponentsWithSpan = components.Where(e => e.ColSpan > 0 && e.RowSpan > 0);
            foreach (var settings in onlyComponentsWithSpan)
            {
                // A component's width is divided over its spanned columns and rounded up, so 100
                // px over ColSpan 3 gives 34 per column.
                var componentWidthInPx = (int)Math.Ceiling((double)getComponentWidth(settings, markerData, resolution) / settings.ColSpan);
                for (int i = 0; i < settings.ColSpan; i++)
                {
                    cellsWidthInPx[settings.Col + i] = Math.Max(componentWidthInPx, cellsWidthInPx[settings.Col + i]);
                }
            }

            // If every column measured 0 this total is 0, and the decimal division below throws
            // DivideByZeroException.
            var markerWidthInPx = cellsWidthInPx.Sum();

            // Calculate percentage for each cell column
            for (int i = 0; i < cellsWidthInPx.Length; i++)
            {
                // Each percentage is rounded to one decimal place. The caller's list is modified
                // in place and needs at least columnsNumber entries.
                var width = Math.Round((decimal)cellsWidthInPx[i] / markerWidthInPx * 100, 1);
                columnsPercentages[i] = width;
            }

            // Correct last number
            var percentageSum = columnsPercentages.Sum();
            // Example: widths 10, 10, 10 give 33.3 each, summing to 99.9, so the last becomes
            // 33.4.
            columnsPercentages[columnsPercentages.Count - 1] += 100 - percentageSum;

            return cellsWidthInPx;
        }

        /// <summary>
        /// The type tests run in order and the first matching interface wins. For orientations
        /// other than Left and Right, a component's height is used as its width.
        /// </summary>
        private int getComponentWidth(IGridComponentSettings settings, IList<TextModel> markerData, IResolution resolution)
        {
            if (settings is IImageSettings imageSettings)
            {
                if (!isHorizontal(imageSettings.Orientation))
                {
                    return imageSettings.ImageHeight;
                }
                else
                {
                    return imageSettings.ImageWidth;
                }
            }

            if (settings is IBarcodeSettings barcodeSettings)
            {
                if (!isHorizontal(barcodeSettings.Orientation))
                {
                    return barcodeSettings.BarcodeHeight;
                }
                else
                {
                    return barcodeSettings.BarcodeWidth;
                }
            }

            if (settings is ITextBoxSettings textBoxSettings)
            {
                // A text id with no matching marker data passes null text to the size calculation.
                var text = markerData.FirstOrDefault(e => e.Id == textBoxSettings.Id)?.Value;
                var fontStyle = fontStyleFactory.CreateFor(textBoxSettings, resolution);
                var fontArea = imageSizeCalculator.CalculateSize(fontStyle, text);
                var orientation = textBoxSettings.Orientation;

                var width = isHorizontal(orientation) ? fontArea.FontWidthPx : fontArea.FontHeightPx;

                if (isHorizontal(orientation))
                {
                    width = (int)Math.Ceiling(width * fontWidthsMap[textBoxSettings.FontWidth]);
                }

                // Text widths are rounded up to a multiple of 3: 100 becomes 102, while 99 stays
                // 99.
                if (width % 3 == 0)
                {
                    return width;
                }

                return width + (3 - width % 3);
            }

            if (settings is IDisabledSettings)
            {
                // Dots per millimetre is truncated before doubling, so 7.9 gives 14 px.
                return 2 * (int)resolution.DotsPerMillimeter;
            }

            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "unsupported component type: {0}", settings.GetType().Name));
        }

        private static bool isHorizontal(Orientation e)
        {
            return e == Orientation.Right || e == Orientation.Left;
        }

        /// <summary>
        /// Uses the same running-total rounding as CalculateColumnsSize, applied to height with the
        /// top margin taken twice.
        /// </summary>
        public IList<int> CalculateRowsSize(decimal height, decimal marginTopInMm, IList<decimal> rows, IResolution resolution)
        {
            var heightInPx = (int)((height - 2 * marginTopInMm) * resolution.DotsPerMillimeter);
            var list = new List<int>();

            var heightPercentageSum = 0M;
            foreach (var percentage in rows)
            {
                heightPercentageSum += percentage;
                var cellHeightInPx = (int)Math.Round(heightPercentageSum * heightInPx / 100) - list.Sum();
                list.Add(cellHeightInPx);
            }

            var rowsHeightInPxSum = list.Sum();
            list[list.Count - 1] += heightInPx - rowsHeightInPxSum;
            return list;
        }
    }
}
