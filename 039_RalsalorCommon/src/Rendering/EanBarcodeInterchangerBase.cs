/*
 * Standardizes EAN bar rectangles through the linear base class. When text is shown, it then
 * appends one extra rectangle per long-bar index, using the positions a subclass supplies in
 * module units, with a separate table for inverted colours.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Rendering
{
    public abstract class EanBarcodeInterchangerBase : LinearBarcodeInterchanger
    {
        protected abstract int[] LongBarIndex { get; }

        protected abstract int[] LongBarIndexInverted { get; }

        public override void Standardize(IList<BarcodeRectangle> rectangles, bool invertColors, int moduleSize,
            int textHeight, int requestedWidth)
        {
            // Read before base.Standardize, which may move the first rectangle; the old and new
            // positions together give the offset below.
            var textLeft = rectangles[0].Left;

            // Set modules to standard height and widths
            base.Standardize(rectangles, invertColors, moduleSize, textHeight, requestedWidth);

            if (textHeight == 0)
            {
                return;
            }

            var lineHeight = rectangles[0].Height;
            var lineTop = textHeight / 2;
            // Maps module indexes onto the standardized layout. For example, an old left of 3 with
            // moduleSize 2 and a new left of 10 gives offset 10 - 6 = 4, so long-bar index 5 lands
            // at 5 * 2 + 4 = 14.
            var offset = rectangles[0].Left - textLeft * moduleSize;
            var lineLeftPositions = CalculateLongBarPositions(rectangles, invertColors, moduleSize, offset);

            foreach (var left in lineLeftPositions)
            {
                // Each added bar is one module wide, as tall as the first rectangle, and placed
                // using half the text height.
                var newLine = new BarcodeRectangle(left, lineHeight, moduleSize, lineTop);

                rectangles.Add(newLine);
            }
        }

        protected virtual IEnumerable<int> CalculateLongBarPositions(IList<BarcodeRectangle> rectangles, bool invertColors, int moduleSize, int offset)
        {
            return (invertColors ? LongBarIndexInverted : LongBarIndex).Select(bar => bar * moduleSize + offset);
        }
    }
}
