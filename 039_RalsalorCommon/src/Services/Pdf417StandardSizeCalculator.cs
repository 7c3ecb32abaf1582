/*
 * Converts between PDF417 row and column counts and sizes in dots, measured in modules scaled by
 * the narrow element width. The count methods invert the size formulas using integer division.
 * CalculateMinHeight and CalculateMinWidth use the counts to shape a symbol with room for the
 * error-correction codewords.
 */
using System;
using Ralsalor.Common.Extensions;

namespace Ralsalor.Common.Services
{
    public class Pdf417StandardSizeCalculator : IPdf417StandardSizeCalculator
    {
        private const int QuietZoneInModules = 2;
        private const int MinRowHeightRatio = 4;
        private const int ColumnSizeInModules = 17;
        /// <summary>
        /// The 69 modules cover the start pattern (17), the left and right row indicators (17 each)
        /// and the stop pattern (18).
        /// </summary>
        private const int StartStopBarcodeHeaderTotalWidthInModules = 69;

        /// <summary>
        /// Example: 3 columns with a narrow element of 2 give (51 + 69 + 4) × 2 = 248 dots.
        /// </summary>
        public int CalculateWidthFor(int columns, int narrowElement) => (columns * ColumnSizeInModules + StartStopBarcodeHeaderTotalWidthInModules + 2 * QuietZoneInModules) * narrowElement;

        public int CalculateHeightFor(int rows, int narrowElement) => (rows * MinRowHeightRatio + 2 * QuietZoneInModules) * narrowElement;

        /// <summary>
        /// Takes 2^(errorCorrection+1) + 4 codewords and the column-to-row ratio of the largest
        /// symbol fitting maxWidth × maxHeight, then uses ceil(sqrt(codewords / ratio)) rows. For
        /// example, error level 2 gives 12 codewords, and a 6×3 maximum gives ratio 2, so sqrt 6 ≈
        /// 2.45, which rounds up to 3 rows. This row count is not clamped.
        /// </summary>
        public int CalculateMinHeight(int narrowElement, int errorCorrection, int maxWidth, int maxHeight)
        {
            var codeWordsQuantity = Math.Pow(2, errorCorrection + 1) + 4;
            var maxRows = CalculateRowsCount(maxHeight, narrowElement);
            var widthToHeightRatio = (double)CalculateColumnsCount(maxWidth, narrowElement) / maxRows;
            var fillRowsQuantity = (int)Math.Ceiling(Math.Sqrt(codeWordsQuantity / widthToHeightRatio));

            return CalculateHeightFor(fillRowsQuantity, narrowElement);
        }

        /// <summary>
        /// Uses the same shape for columns, so the example above gives ceil(2.45 × 2) = 5 columns.
        /// </summary>
        public int CalculateMinWidth(int narrowElement, int errorCorrection, int maxWidth, int maxHeight)
        {
            var codeWordsQuantity = Math.Pow(2, errorCorrection + 1) + 4;
            var maxRows = CalculateRowsCount(maxHeight, narrowElement);
            var widthToHeightRatio = (double)CalculateColumnsCount(maxWidth, narrowElement) / maxRows;
            var fillColumnsQuantity = (int)Math.Ceiling(Math.Sqrt(codeWordsQuantity / widthToHeightRatio) * widthToHeightRatio);

            return CalculateWidthFor(fillColumnsQuantity, narrowElement);
        }

        public int CalculateColumnsCount(int width, int narrowElement)
        {
            var headerWidth = (StartStopBarcodeHeaderTotalWidthInModules + 2 * QuietZoneInModules) * narrowElement;
            // Integer division rounds down, then Clamp(2, 30) bounds the count.
            var columns = (width - headerWidth) / (ColumnSizeInModules * narrowElement);

            return columns.Clamp(2, 30);
        }

        public int CalculateRowsCount(int height, int narrowElement)
        {
            var zoneSize = QuietZoneInModules * 2 * narrowElement;
            var rows = (height - zoneSize) / (MinRowHeightRatio * narrowElement);

            return rows.Clamp(2, 30);
        }
    }
}
