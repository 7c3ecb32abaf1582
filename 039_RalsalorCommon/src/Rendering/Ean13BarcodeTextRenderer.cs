using System.Collections.Generic;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Draws the EAN-13 digits as a leading digit left of the bars and two groups centred between
    /// the guard bars.
    /// </summary>
    public class Ean13BarcodeTextRenderer : BarcodeTextRendererBase, IBarcodeTextRenderer
    {
        private readonly IResolution _resolution;

        public Ean13BarcodeTextRenderer(IResolution resolution)
        {
            _resolution = resolution;
        }

        public bool IsSupported(BarcodeFormat barcodeFormat)
        {
            return barcodeFormat == BarcodeFormat.EAN_13;
        }

        /// <summary>
        /// The text holds twelve digits, or thirteen with the check digit, which then ends the
        /// right group.
        /// </summary>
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

            var firstDigit = new TextPart(TextTypes.Normal, text.Substring(0, 1));
            var leftGroup = new TextPart(TextTypes.Normal, text.Substring(1, 6));
            var rightGroup = new TextPart(TextTypes.Normal, text.Substring(7));

            var firstDigitRect = MeasureString(graphics, firstDigit, fontStyle);
            var leftGroupRect = MeasureString(graphics, leftGroup, fontStyle);
            var rightGroupRect = MeasureString(graphics, rightGroup, fontStyle);

            // The groups are centred between bars 1 and 14 and between bars 15 and 28 of the
            // original bar list; the leading digit ends one module before the first bar.
            var firstDigitX = rectangles[0].Left - firstDigitRect.Width - barcodeInfoSet.ModuleSize;
            var leftGroupX = rectangles[1].Right + (rectangles[14].Left - rectangles[1].Right - leftGroupRect.Width) / 2;
            var rightGroupX = rectangles[15].Right + (rectangles[28].Left - rectangles[15].Right - rightGroupRect.Width) / 2;

            var top = CalculatePositionY(barcodeInfoSet, scale);

            // Translations accumulate, so each one is relative to the previous part.
            var state = graphics.Save();

            try
            {
                graphics.TranslateTransform(firstDigitX, top);
                DrawString(graphics, firstDigit, fontStyle, firstDigitRect);

                graphics.TranslateTransform(leftGroupX - firstDigitX, 0);
                DrawString(graphics, leftGroup, fontStyle, leftGroupRect);

                graphics.TranslateTransform(rightGroupX - leftGroupX, 0);
                DrawString(graphics, rightGroup, fontStyle, rightGroupRect);
            }
            finally
            {
                graphics.Restore(state);
            }
        }
    }
}
