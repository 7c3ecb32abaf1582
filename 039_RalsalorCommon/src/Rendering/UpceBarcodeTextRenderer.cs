using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using System.Collections.Generic;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Draws the UPC-E digits as a small leading digit, one group of six, and an optional small
    /// check digit after the bars.
    /// </summary>
    public class UpceBarcodeTextRenderer : BarcodeTextRendererBase, IBarcodeTextRenderer
    {
        private readonly IResolution _resolution;
        private const double SmallFontSizeFactor = 0.8;

        public UpceBarcodeTextRenderer(IResolution resolution)
        {
            _resolution = resolution;
        }

        public bool IsSupported(BarcodeFormat barcodeFormat)
        {
            return barcodeFormat == BarcodeFormat.UPC_E;
        }

        public void Render(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, string text, double fontSize, double width, double scale, BarcodeInfoSet barcodeInfoSet)
        {
            // Eight characters means the check digit was appended, while fewer than seven makes
            // the Substring calls throw.
            var isChecksumTextExist = text.Length == 8;
            var upceFontStyle = new FontStyle(FontFamily, fontSize, Adorner, FontWidth.Standard, _resolution);
            var upceFontStyleSmall = new FontStyle(FontFamily, fontSize * SmallFontSizeFactor, Adorner, FontWidth.Standard, _resolution);

            var firstDigit = new TextPart(TextTypes.Normal, text.Substring(0, 1));
            var firstDigitDimension = MeasureString(graphics, firstDigit, upceFontStyleSmall);

            var group = new TextPart(TextTypes.Normal, text.Substring(1, 6));
            var groupDimension = MeasureString(graphics, group, upceFontStyle);

            // Calculate first and second positions that the group should be aligned in
            var availableSpaceStart = rectangles[1].Right;
            // The group is centred between bar 1 and bar 14 of the original bar list.
            var availableSpaceEnd = rectangles[14].Left;
            var availableSpace = availableSpaceEnd - availableSpaceStart;

            // Calculate cursor position for writing the first digit
            var firstDigitPosition = rectangles[0].Left - firstDigitDimension.Width - barcodeInfoSet.ModuleSize;

            // Calculate the translate needed for left and right corners of available space to place the remain text in it(They should be positioned in middle of available space).
            var leftGroupTranslate = availableSpaceStart + ((availableSpace - groupDimension.Width) / 2) - firstDigitPosition;
            // Right group translate = Right coordinate of the right outside line + module size offset - left translate of group - cursor position for the first digit
            var rightGroupTranslate = rectangles[16].Right + barcodeInfoSet.ModuleSize - leftGroupTranslate - firstDigitPosition;

            // Calculate moving down for writing the on the middle of the barcode
            var barcodeMoveDown = barcodeInfoSet.RequestedHeight * scale - barcodeInfoSet.TextHeight;

            // Calculate the baseline offset to make the text be on the same baseline
            var baselineOffset = groupDimension.Height - firstDigitDimension.Height;

            // The state is saved so that every return path can undo the accumulated translations.
            var previousState = graphics.Save();

            // Move back the coordinate system for writing the first letter
            graphics.TranslateTransform(firstDigitPosition, barcodeMoveDown + baselineOffset);
            // The small digit is lowered by baselineOffset, and the next translate removes that
            // shift again.
            DrawString(graphics, firstDigit, upceFontStyleSmall, firstDigitDimension);

            // Move back the coordinate system for writing the group
            graphics.TranslateTransform(leftGroupTranslate, -baselineOffset);
            DrawString(graphics, group, upceFontStyle, groupDimension);
            
            //Write the optional checksum character in the appropriate place (below the bars).
            if (!isChecksumTextExist)
            {
                // Restoring the state here keeps the translations from leaking into later drawing.
                graphics.Restore(previousState);
                return;
            }
            var checksumText = new TextPart(TextTypes.Normal, text.Substring(7));
            // Measure the dimension of checksum to center it. The font is different because of checksum length.
            var checksumDimension = MeasureString(graphics, checksumText, upceFontStyleSmall);
            // Translate based on the offset of group right corner and right group starting points.
            graphics.TranslateTransform(rightGroupTranslate, baselineOffset);
            DrawString(graphics, checksumText, upceFontStyleSmall, checksumDimension);
            graphics.Restore(previousState);
        }
    }
}
