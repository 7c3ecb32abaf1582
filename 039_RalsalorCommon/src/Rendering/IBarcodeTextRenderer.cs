/*
 * Draws barcode text for the ZXing formats it supports onto a graphics wrapper, using the
 * rectangles, font size, width and scale as inputs.
 */
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using System.Collections.Generic;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    public interface IBarcodeTextRenderer
    {
        bool IsSupported(BarcodeFormat barcodeFormat);

        void Render(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, string text, double fontSize, double width, double scale, BarcodeInfoSet barcodeInfoSet);
    }
}
