/*
 * Draws the human-readable line for linear barcodes. It builds a font from the size and
 * resolution, measures the text, centres it horizontally over the barcode and takes its vertical
 * position from the base class. It then draws the text in a translated state.
 */
using System.Collections.Generic;
using ZXing;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Rendering
{
    public class LinearBarcodeTextRenderer : BarcodeTextRendererBase, IBarcodeTextRenderer
    {
        private readonly IResolution _resolution;

        public LinearBarcodeTextRenderer(IResolution resolution)
        {
            _resolution = resolution;
        }

        public bool IsSupported(BarcodeFormat barcodeFormat)
        {
            return barcodeFormat == BarcodeFormat.CODE_128
                   || barcodeFormat == BarcodeFormat.CODE_93
                   || barcodeFormat == BarcodeFormat.CODE_39
                   || barcodeFormat == BarcodeFormat.MSI
                   || barcodeFormat == BarcodeFormat.ITF
                   || barcodeFormat == BarcodeFormat.CODABAR;
        }

        public void Render(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, string text, double fontSize,
                                   double width, double scale, BarcodeInfoSet barcodeInfoSet)
        {
            var fontStyle = CreateFontStyle(fontSize, _resolution);
            var textPart = new TextPart(Enums.TextTypes.Normal, text);
            var fontArea = MeasureString(graphics, textPart, fontStyle);
            var positionX = CalculatePositionX(rectangles, fontArea, width, scale, barcodeInfoSet);
            var positionY = CalculatePositionY(barcodeInfoSet, scale);
            var state =graphics.Save();
            // The try/finally restores the saved state even if drawing throws, so the translation
            // never carries into later drawing.
            try
            {
                graphics.TranslateTransform(positionX, positionY);
                DrawString(graphics, textPart, fontStyle, fontArea);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        protected virtual double CalculatePositionX(IList<BarcodeRectangle> rectangles, IGraphicsRect fontArea,
                                                    double width, double scale, BarcodeInfoSet barcodeInfoSet)
        {
            // The text is centred over width times scale and shifted by the left edge of the first
            // rectangle, or of the last rectangle when colours are inverted. Example: width 200,
            // scale 1 and text 80 wide centre at 60 before the shift.
            var barcodeRightOffset = barcodeInfoSet.InvertColors ? rectangles[rectangles.Count - 1].Left : rectangles[0].Left;
            return (width * scale - fontArea.Width) / 2 + barcodeRightOffset;
        }
    }
}
