/*
 * Draws the human-readable digits under an EAN-8 symbol as two groups: the first four characters
 * and the rest. Each group is measured with one shared font style and centred horizontally between
 * the edges of two chosen bar rectangles. It is then drawn at a height worked out from the info
 * set and scale. The four protected virtual edge methods choose those rectangles, so a subclass
 * can move the groups by overriding them.
 */
using System.Collections.Generic;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    public class Ean8BarcodeTextRenderer : BarcodeTextRendererBase, IBarcodeTextRenderer
    {
        private readonly IResolution _resolution;

        public Ean8BarcodeTextRenderer(
            IResolution resolution)
        {
            _resolution = resolution;
        }

        public bool IsSupported(BarcodeFormat barcodeFormat)
        {
            return barcodeFormat == BarcodeFormat.EAN_8;
        }

        public void Render(
            IGraphicsWrapper graphics,
            IList<BarcodeRectangle> rectangles,
            string text,
            double fontSize,
            double width,
            double scale,
            BarcodeInfoSet barcodeInfoSet)
        {
            var fontStyle = CreateFontStyle(fontSize, _resolution);
            // The first group spans from the right edge of rectangles[1] to the left edge of
            // rectangles[10], and the second from rectangles[11] to rectangles[20], so the list
            // must hold at least 21 rectangles.
            var leftFirstPart = CalculateFirstPartLeft(rectangles, barcodeInfoSet);
            var leftSecondPart = CalculateSecondPartLeft(rectangles, barcodeInfoSet);
            var rightFirstPart = CalculateFirstPartRight(rectangles, barcodeInfoSet);
            var rightSecondPart = CalculateSecondPartRight(rectangles, barcodeInfoSet);
            var widthFirstPart = rightFirstPart - leftFirstPart;
            var widthSecondPart = rightSecondPart - leftSecondPart;

            // The split is fixed after four characters, so text shorter than four characters makes
            // Substring throw.
            var textPart1 = new TextPart(TextTypes.Normal, text.Substring(0, 4));
            var textPart2 = new TextPart(TextTypes.Normal, text.Substring(4));

            var textRect1 = MeasureString(graphics, textPart1, fontStyle);
            var textRect2 = MeasureString(graphics, textPart2, fontStyle);

            // Centres each group in its span. For example, a first span from 10 to 50 with text
            // width 20 gives 10 + (40 - 20) / 2 = 20. A second span from 60 to 100 with text width
            // 24 gives 68, stored as 68 - 20 = 48 because the second translation is added on top
            // of the first.
            var translate1X = leftFirstPart + (widthFirstPart - textRect1.Width) / 2;
            var translate2X = leftSecondPart + (widthSecondPart - textRect2.Width) / 2 - translate1X;

            var top = CalculatePositionY(barcodeInfoSet, scale);

            // The translations change the graphics state, so it is saved here and restored in the
            // finally block, leaving later drawing unaffected even when drawing throws.
            var state = graphics.Save();

            try
            {
                graphics.TranslateTransform(translate1X, top);
                DrawString(graphics, textPart1, fontStyle, textRect1);

                graphics.TranslateTransform(translate2X, 0);
                DrawString(graphics, textPart2, fontStyle, textRect2);
            }
            finally
            {
                graphics.Restore(state);
            }
        }

        protected virtual int CalculateFirstPartLeft(IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet)
        {
            return rectangles[1].Right;
        }

        protected virtual int CalculateSecondPartLeft(IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet)
        {
            return rectangles[11].Right;
        }

        protected virtual int CalculateFirstPartRight(IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet)
        {
            return rectangles[10].Left;
        }

        protected virtual int CalculateSecondPartRight(IList<BarcodeRectangle> rectangles, BarcodeInfoSet barcodeInfoSet)
        {
            return rectangles[20].Left;
        }
    }
}
