/*
 * Declares the contract for building a page's hardware-margin outline as a path string.
 */
namespace Ralsalor.Printing.LaserPrinters.Services
{
    public interface IPageGeometryService
    {
        string GeneratePrinterHardwareMarginPath(double pageWidth, double pageHeight, double originHorizontal, double originVertical);
    }
}
