/*
 * Sizes a PDF417 barcode from its narrow element: the columns and rows that fit a width or height,
 * and the minimum width and height for an error correction level within given maxima.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPdf417SizeCalculator
    {
        int CalculatePdf417Columns(int narrowElement, int width);
        int CalculatePdf417MinHeight(int narrowElement, int errorCorrection, int maxWidth, int maxHeight);
        int CalculatePdf417MinWidth(int narrowElement, int errorCorrection, int maxWidth, int maxHeight);
        int CalculatePdf417Rows(int narrowElement, int height);
    }
}
