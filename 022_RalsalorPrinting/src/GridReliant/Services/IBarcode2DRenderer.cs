/*
 * Barcode renderer that additionally yields raw color bytes for content, optionally negative.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IBarcode2DRenderer : IBarcodeRenderer
    {
        byte[] GetColorBits(IBarcodeSettings settings, string content, bool isNegative);
    }
}
