/*
 * Estimates PDF417 sizes in the units of the given width and height. Row and column counts are
 * clamped to 2..30, and the minimum sizes spread 2^(errorCorrection+1)+4 codewords over a
 * near-square grid.
 */
using System;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class Pdf417SizeCalculator : IPdf417SizeCalculator
    {
        private const int BarsPerPattern = 1;
        private const int EdgesSize = 4;
        private const int PatternSize = 17;
        private const int StartStopSize = 69;
        private const int StopPatternSize = 4;

        public int CalculatePdf417MinWidth(int narrowElement, int errorCorrection, int maxWidth, int maxHeight)
        {
            // Example: narrowElement 2, errorCorrection 2, maxWidth 400, maxHeight 100 gives cws
            // 12, rows 11, cols 7/11, colsRows ceil(2.76) = 3, and a width of 3*17*2 + 73*2 = 248.
            var cws = Math.Pow(2, errorCorrection + 1) + 4;
            var rows = CalculatePdf417Rows(narrowElement, maxHeight);
            var cols = CalculatePdf417Columns(narrowElement, maxWidth) / (double) rows;
            var colsRows = Math.Ceiling(Math.Sqrt(cws / cols) * cols);
            return (int) colsRows * PatternSize * narrowElement +
                   (StartStopSize + EdgesSize) * narrowElement;
        }

        public int CalculatePdf417MinHeight(int narrowElement, int errorCorrection, int maxWidth, int maxHeight)
        {
            var cws = Math.Pow(2, errorCorrection + 1) + 4;
            var rows = CalculatePdf417Rows(narrowElement, maxHeight);
            var cols = CalculatePdf417Columns(narrowElement, maxWidth) / (double) rows;
            // With the same example, ceil(sqrt(18.86)) = 5, so the height is (5+1)*4*2 = 48.
            var colsRows = Math.Ceiling(Math.Sqrt(cws / cols));
            return (int) (colsRows + 1)*StopPatternSize*narrowElement;
        }

        public int CalculatePdf417Rows(int narrowElement, int height)
        {
            // Integer division: height 100 and narrowElement 2 give 100/2/4 - 1 = 11, and a
            // narrowElement of zero throws DivideByZeroException.
            var rows = height/narrowElement/StopPatternSize - 1;
            if (rows < 2)
                rows = 2;
            if (rows > 30)
                rows = 30;
            return rows;
        }

        public int CalculatePdf417Columns(int narrowElement, int width)
        {
            // A fixed 73 narrow elements are taken off first: width 400 and narrowElement 2 give
            // (400-146)/2/17 = 7.
            var cols = (width - (StartStopSize + EdgesSize)*narrowElement)/narrowElement/PatternSize;
            if (cols < 2)
                cols = 2;
            if (cols > 30)
                cols = 30;
            return cols;
        }
    }
}
