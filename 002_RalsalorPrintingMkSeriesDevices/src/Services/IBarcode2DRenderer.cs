/*
 * Extends the barcode renderer so it also returns the barcode as raw color bits, alongside the
 * bitmap from Render.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IBarcode2DRenderer : IBarcodeRenderer
    {
        byte[] GetColorBits(IBarcodeSettings settings, string content, bool isNegative);
    }
}
