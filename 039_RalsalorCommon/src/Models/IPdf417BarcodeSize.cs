/*
 * Barcode size extended with row and column counts for PDF417.
 */
namespace Ralsalor.Common.Models
{
    public interface IPdf417BarcodeSize : IBarcodeSize
    {
        int RowsCount { get; }
        int ColumnsCount { get; }
    }
}
