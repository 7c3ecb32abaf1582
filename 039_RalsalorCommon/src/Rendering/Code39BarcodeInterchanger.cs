using System.Collections.Generic;
using Ralsalor.Common.Models;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Code 39 layout. The encoder draws wide bars and spaces two modules wide; here they are made
    /// three modules wide, the ratio the Code 39 size calculator counts with.
    /// </summary>
    public class Code39BarcodeInterchanger : LinearBarcodeInterchanger
    {
        private const int EncodedWideElementSize = 2;

        public override bool IsSupported(BarcodeFormat format)
        {
            return format == BarcodeFormat.CODE_39;
        }

        /// <summary>
        /// Inversion runs before Standardize, so the elements are widened first and the background
        /// bar covers the widened code.
        /// </summary>
        public override IList<BarcodeRectangle> Invert(IList<BarcodeRectangle> rectangles, int width, int height)
        {
            WidenWideElements(rectangles);
            return base.Invert(rectangles, width, height);
        }

        public override void Standardize(IList<BarcodeRectangle> rectangles, bool invertColors, int moduleSize,
                                         int textHeight, int requestedWidth)
        {
            // Inverted codes were already widened by Invert.
            if (!invertColors)
            {
                WidenWideElements(rectangles);
            }

            base.Standardize(rectangles, invertColors, moduleSize, textHeight, requestedWidth);
        }

        /// <summary>
        /// Walks the bars from left to right; every wide space before a bar and every wide bar adds
        /// one module, which moves all later bars one module to the right.
        /// </summary>
        private static void WidenWideElements(IList<BarcodeRectangle> rectangles)
        {
            var shift = 0;
            var previousRight = rectangles[0].Left;
            foreach (var rectangle in rectangles)
            {
                if (rectangle.Left - previousRight == EncodedWideElementSize)
                {
                    shift++;
                }

                previousRight = rectangle.Right;
                rectangle.Translate(shift, 0);

                if (rectangle.Width == EncodedWideElementSize)
                {
                    rectangle.ExpandHorizontallyBy(1);
                    shift++;
                }
            }
        }
    }
}
