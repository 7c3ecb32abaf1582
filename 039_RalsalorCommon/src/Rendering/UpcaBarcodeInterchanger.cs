using Ralsalor.Common.Models;
using System.Collections.Generic;
using System.Linq;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Moves the UPC-A bars into place inside the requested width and, when text is shown, adds the
    /// lower parts of the guard bars.
    /// </summary>
    public class UpcaBarcodeInterchanger : LinearBarcodeInterchanger
    {
        // Indicates which lines must be long in Upca barcode
        private static readonly int[] LongBarIndex = new[] { 0, 1, 2, 3, 14, 15, 26, 27, 28, 29 };

        public override bool IsSupported(BarcodeFormat format)
        {
            return format == BarcodeFormat.UPC_A;
        }

        /// <summary>
        /// The list must still hold the bars in the order they were generated, because fixed
        /// indices below pick out the guard bars.
        /// </summary>
        public override void Standardize(IList<BarcodeRectangle> rectangles, bool invertColors, int moduleSize, int textHeight, int requestedWidth)
        {
            // Calculate width of all barcode lines in moduleSize
            var barcodeWidthInModuleSize = rectangles.Max(a => a.Right) * moduleSize;
            
            // Only the non-inverted layout reserves 10 modules for the two quiet zones, for
            // example 5 modules on each side.
            if (!invertColors)
            {
                // Increase width with two quite zones
                barcodeWidthInModuleSize = barcodeWidthInModuleSize + 10 * moduleSize ;
            }
            // Start and end point of the barcode
            var offset = (requestedWidth - barcodeWidthInModuleSize) / 2;

            // Apply scaling and translate the barcode to the new valid points
            foreach (var barcodeRectangle in rectangles)
            {
                // First cut the height to free some space for the human readable interpretation.
                barcodeRectangle.CutHeightBy(textHeight);
                // Then scale the width based on the moduleSize.
                barcodeRectangle.ScaleX(moduleSize);
                // Finally translate the barcode based on the request start and end points.
                barcodeRectangle.Translate(offset, 0);
            }

            // Do not put any lines in the place of the human readable interpretation if it's not expected.
            if(textHeight == 0) return;

            // All bars share one height after the cut, so the first bar gives the Top of every
            // long-bar extension.
            var height = rectangles[0].Height;
            // Integer division, so a text height of 36 gives extensions 18 high, and an odd text
            // height drops the remainder.
            var longBarHeight = textHeight / 2;
            
            if (!invertColors)
            {
                // New rectangles are appended at the end, so indices 0 to 29 keep pointing at the
                // original bars during this loop.
                foreach (var index in LongBarIndex)
                {
                    // The extension copies the bar's Left and Width and sits directly under the
                    // cut bar.
                    var rectangle = rectangles[index];
                    var bar = new BarcodeRectangle(rectangle.Left, height, rectangle.Width, longBarHeight);
                    rectangles.Add(bar);
                }
            }
            else
            {
                // Left outside line
                rectangles.Add(new BarcodeRectangle(rectangles[0].Left - moduleSize, height, moduleSize, longBarHeight));

                // First and second separator
                rectangles.Add(new BarcodeRectangle(rectangles[0].Right, height, rectangles[1].Left - rectangles[0].Right, longBarHeight));
                // With inverted colours the gaps between guard bars get filled instead, so each
                // width is the next bar's Left minus this bar's Right.
                rectangles.Add(new BarcodeRectangle(rectangles[1].Right, height, rectangles[2].Left - rectangles[1].Right, longBarHeight));
                rectangles.Add(new BarcodeRectangle(rectangles[2].Right, height, rectangles[3].Left - rectangles[2].Right, longBarHeight));

                // Middle separators
                rectangles.Add(new BarcodeRectangle(rectangles[3].Right, height, moduleSize, longBarHeight));
                // Indices 13 to 15 are read before any extension exists at those positions,
                // because all added rectangles go after the original ones.
                rectangles.Add(new BarcodeRectangle(rectangles[13].Right, height, moduleSize, longBarHeight));
                rectangles.Add(new BarcodeRectangle(rectangles[14].Right, height, moduleSize, longBarHeight));
                rectangles.Add(new BarcodeRectangle(rectangles[15].Right, height, moduleSize, longBarHeight));

                // Last separator
                rectangles.Add(new BarcodeRectangle(rectangles[26].Left - moduleSize, height, moduleSize, longBarHeight));
                rectangles.Add(new BarcodeRectangle(rectangles[26].Right, height, rectangles[27].Left - rectangles[26].Right, longBarHeight));
                rectangles.Add(new BarcodeRectangle(rectangles[27].Right, height, rectangles[28].Left - rectangles[27].Right, longBarHeight));
                rectangles.Add(new BarcodeRectangle(rectangles[28].Right, height, rectangles[29].Left - rectangles[28].Right, longBarHeight));

                // Right outside line
                rectangles.Add(new BarcodeRectangle(rectangles[29].Right, height, moduleSize, longBarHeight));
            }
        }
    }
}
