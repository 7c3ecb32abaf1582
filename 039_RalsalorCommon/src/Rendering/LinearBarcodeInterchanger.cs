/*
 * Geometry helpers for one-dimensional barcodes drawn as rectangles. Invert adds a background bar
 * for inverted colours. Reposition moves the bars behind a fixed quiet zone of 10 units and
 * reports the resulting width. Standardize trims the bars for text, scales them by module size and
 * centres them in the requested width. The methods change the bars in place and index the first
 * and last bars directly, so an empty list throws.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Models;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    public class LinearBarcodeInterchanger : IBarcodeInterchanger
    {
        protected const int QuietZoneSize = 10;

        public virtual bool IsSupported(BarcodeFormat format)
        {
            return format == BarcodeFormat.CODE_128
                   || format == BarcodeFormat.CODE_93
                   || format == BarcodeFormat.MSI
                   || format == BarcodeFormat.ITF
                   || format == BarcodeFormat.CODABAR;
        }

        public virtual IList<BarcodeRectangle> Invert(IList<BarcodeRectangle> rectangles, int width, int height)
        {
            // The background runs from 0 to the first bar's left plus the last bar's right, at
            // full height, and is appended after the bars.
            int rightPosition = rectangles[0].Left + rectangles[rectangles.Count - 1].Right;
            return new List<BarcodeRectangle>(rectangles)
            {
                new BarcodeRectangle(0, 0, rightPosition, height)
            };
        }

        public (int, int) Reposition(IList<BarcodeRectangle> rectangles, int requestedWidth,
                                     int requestedHeight)
        {
            // Example: a first bar at 3 and a rightmost edge at 83 shift by 7, giving a right edge
            // of 90 and a width of 100. The requested width is not used.
            int shift = QuietZoneSize - rectangles[0].Left;
            foreach (var rectangle in rectangles)
            {
                rectangle.Translate(shift, 0);
            }

            int width = rectangles.Max(a => a.Right) + QuietZoneSize;
            return (width, requestedHeight);
        }

        public virtual void Standardize(IList<BarcodeRectangle> rectangles, bool invertColors, int moduleSize,
                                        int textHeight, int requestedWidth)
        {
            var horizontalOffset = CalculateHorizontalOffset(rectangles, invertColors, moduleSize, requestedWidth);
            foreach (var rectangle in rectangles)
            {
                rectangle.CutHeightBy(textHeight);
                rectangle.ScaleX(moduleSize);
                rectangle.Translate(horizontalOffset, 0);
            }
        }

        /// <summary>
        /// Builds the spaces between bars at the height of the shortest bar. There is one space
        /// before the first bar, one between each neighbouring pair, and one after the last bar as
        /// wide as the space before the first.
        /// </summary>
        protected static IList<BarcodeRectangle> CreateGapRectangles(IList<BarcodeRectangle> rectangles)
        {
            var gapHeight = rectangles.Min(rectangle => rectangle.Height);
            var list = new List<BarcodeRectangle>
            {
                new BarcodeRectangle(0, 0, rectangles[0].Left, gapHeight)
            };
            for (int i = 0; i < rectangles.Count - 1; i++)
            {
                list.Add(new BarcodeRectangle(rectangles[i].Right, 0,
                    rectangles[i + 1].Left - rectangles[i].Right, gapHeight));
            }

            list.Add(new BarcodeRectangle(rectangles[rectangles.Count - 1].Right, 0,
                rectangles[0].Left, gapHeight));

            return list;
        }

        protected virtual int CalculateHorizontalOffset(IList<BarcodeRectangle> rectangles,
                                                        bool invertColors, int moduleSize, int requestedWidth)
        {
            // Example: a rightmost edge of 90 at module size 2 spans 180, plus a 20-wide quiet
            // zone when colours are not inverted. A requested width of 300 then gives an offset of
            // 50, and integer division drops any odd half.
            var height = rectangles.Max(a => a.Right) * moduleSize;
            if (!invertColors)
                height += QuietZoneSize * moduleSize;
            return (requestedWidth - height) / 2;
        }
    }
}
