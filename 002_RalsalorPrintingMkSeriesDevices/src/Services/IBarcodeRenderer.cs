/*
 * Draws a barcode for the given settings and content as a GDI+ bitmap, with an isNegative flag,
 * for settings it supports.
 */
using System.Drawing;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IBarcodeRenderer
    {
        bool IsSupported(IBarcodeSettings settings);
        Bitmap Render(IBarcodeSettings settings, string content, bool isNegative);
    }
}
