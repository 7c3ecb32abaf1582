/*
 * Extends the basic barcode size with the row and column counts of a PDF417 symbol, all fixed at
 * construction.
 */
namespace Ralsalor.Common.Models
{
    public class Pdf417BarcodeSize : BarcodeSize, IPdf417BarcodeSize
    {
        public Pdf417BarcodeSize(int width, int height, int moduleSize, int rowsCount, int columnsCount) : base(width, height, moduleSize)
        {
            RowsCount = rowsCount;
            ColumnsCount = columnsCount;
        }

        public int RowsCount { get; }
        public int ColumnsCount { get; }
    }
}
