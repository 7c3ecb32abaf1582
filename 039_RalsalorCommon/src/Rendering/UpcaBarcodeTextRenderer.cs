using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using System.Collections.Generic;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Draws the UPC-A digits as a small leading digit, two groups of five, and an optional small
    /// check digit.
    /// </summary>
    public class UpcaBarcodeTextRenderer : BarcodeTextRendererBase, IBarcodeTextRenderer
    {
        private readonly IResolution _resolution;
        private const double SmallFontSizeFactor = 0.8;

        public UpcaBarcodeTextRenderer(IResolution resolution)
        {
            _resolution = resolution;
        }

        public bool IsSupported(BarcodeFormat barcodeFormat)
        {
            return barcodeFormat == BarcodeFormat.UPC_A;
        }

        public void Render(IGraphicsWrapper graphics, IList<BarcodeRectangle> rectangles, string text, double fontSize, double width, double scale, BarcodeInfoSet barcodeInfoSet)
        {
            // Twelve characters means the check digit was appended, and eleven means it was not,
            // while shorter text makes the Substring calls below throw.
            var isChecksumTextExist = text.Length == 12;
            var upcaFontStyle = new FontStyle(FontFamily, fontSize, Adorner, FontWidth.Standard, _resolution);
            var upcaFontStyleSmall = new FontStyle(FontFamily, fontSize * SmallFontSizeFactor, Adorner, FontWidth.Standard, _resolution);
            var moduleSize = barcodeInfoSet.ModuleSize;

            var firstDigit = new TextPart(TextTypes.Normal, text.Substring(0, 1));
            var firstDigitDimension = MeasureString(graphics, firstDigit, upcaFontStyleSmall);

            var leftGroup = new TextPart(TextTypes.Normal, text.Substring(1, 5));
            var leftGroupDimension = MeasureString(graphics, leftGroup, upcaFontStyle);

            var rightGroup = new TextPart(TextTypes.Normal, text.Substring(6, 5));
            var rightGroupDimension = MeasureString(graphics, rightGroup, upcaFontStyle);

            // Calculate first and second positions that left and right groups should be aligned in
            var leftGroupStart = rectangles[3].Right;
            // The groups are centred between guard bars 3, 14 and 15, 26 of the original bar list.
            var leftGroupEnd = rectangles[14].Left;
            var rightGroupStart = rectangles[15].Right;
            var rightGroupEnd = rectangles[26].Left;

            var leftGroupAvailableSpace = leftGroupEnd - leftGroupStart;
            var rightGroupAvailableSpace = rightGroupEnd - rightGroupStart;

            // Calculate cursor position for writing the first digit
            var firstDigitPosition = rectangles[0].Left - firstDigitDimension.Width - moduleSize;

            // Calculate the translate needed for left and right corners of available space to place the remain text in it(They should be positioned in middle of available space).
            var leftGroupTranslate = leftGroupStart + ((leftGroupAvailableSpace - leftGroupDimension.Width) / 2) - firstDigitPosition;
            // TranslateTransform calls add up, so each later offset subtracts the translations
            // already applied before it.
            var rightGroupTranslate = rightGroupStart + (rightGroupAvailableSpace - rightGroupDimension.Width) / 2 - leftGroupTranslate - firstDigitPosition;
            
            // Calculate moving down for writing the on the middle of the barcode
            var barcodeMoveDown = barcodeInfoSet.RequestedHeight * scale - barcodeInfoSet.TextHeight;

            // Calculate the baseline offset to make the text be on the same baseline
            var baselineOffset = leftGroupDimension.Height - firstDigitDimension.Height;

            // The state is saved so that every return path can undo the accumulated translations.
            var previousState = graphics.Save();

            // Move back the coordinate system for writing the first letter
            graphics.TranslateTransform(firstDigitPosition, barcodeMoveDown + baselineOffset);
            // The small digit is pushed down by baselineOffset so it shares a baseline with the
            // larger groups, and the next translate removes that shift again.
            DrawString(graphics, firstDigit, upcaFontStyleSmall, firstDigitDimension);

            // Move back the coordinate system for writing the left group
            graphics.TranslateTransform(leftGroupTranslate, -baselineOffset);
            DrawString(graphics, leftGroup, upcaFontStyle, leftGroupDimension);

            // Move back the coordinate system for writing the right group
            graphics.TranslateTransform(rightGroupTranslate, 0);
            DrawString(graphics, rightGroup, upcaFontStyle, rightGroupDimension);

            //Write the optional checksum character in the appropriate place (below the bars).
            if (!isChecksumTextExist)
            {
                // Restoring the state here keeps the translations from leaking into later drawing.
                graphics.Restore(previousState);
                return;
            }
            var checksumText = new TextPart(TextTypes.Normal, text.Substring(11));
            // Measure the dimension of checksum to center it.
            var checksumDimension = MeasureString(graphics, checksumText, upcaFontStyleSmall);
            // (right line of inside right line of barcode) - (right of right line of barcode) =  space left
            var checksumTranslation = rectangles[29].Right + barcodeInfoSet.ModuleSize - rightGroupTranslate - leftGroupTranslate - firstDigitPosition;
            // The check digit uses the small font, so it gets baselineOffset again to sit on the
            // same baseline.
            graphics.TranslateTransform(checksumTranslation, baselineOffset);
            DrawString(graphics, checksumText, upcaFontStyleSmall, checksumDimension);
            graphics.Restore(previousState);
        }
    }
}
