/*
 * Handles two-dimensional symbols: Data Matrix, QR and PDF417. Invert puts a full-size background
 * first in the list, Reposition centres the modules in the requested size, and Standardize does
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Models;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    public class MatrixBarcodeInterchanger : IBarcodeInterchanger
    {
        public bool IsSupported(BarcodeFormat format)
        {
            switch (format)
            {
                case BarcodeFormat.DATA_MATRIX:
                case BarcodeFormat.QR_CODE:
                    return true;
            }
            return format == BarcodeFormat.PDF_417;
        }

        public virtual IList<BarcodeRectangle> Invert(IList<BarcodeRectangle> rectangles, int width, int height)
        {
            var items = new List<BarcodeRectangle>(rectangles);
            items.Insert(0, new BarcodeRectangle(0, 0, width, height));
            return items;
        }

        public (int, int) Reposition(IList<BarcodeRectangle> rectangles, int requestedWidth,
                                     int requestedHeight)
        {
            int top = rectangles.Min(a => a.Top);
            int left = rectangles.Min(a => a.Left);
            // The measured size adds the smallest left and top offsets once more, treating them as
            // equal margins on both sides. Example: modules from 4 to 54 give a width of 58, and
            // with 100 requested they shift by 21.
            int width = rectangles.Max(a => a.Right) + left;
            int height = rectangles.Max(a => a.Bottom) + top;

            if (height != requestedHeight || width != requestedWidth)
            {
                int shiftX = (requestedWidth - width) / 2;
                int shiftY = (requestedHeight - height) / 2;
                foreach (var rectangle in rectangles)
                {
                    rectangle.Translate(shiftX, shiftY);
                }
            }

            // The requested size is returned whether or not a shift happened.
            return (requestedWidth, requestedHeight);
        }

        public virtual void Standardize(IList<BarcodeRectangle> rectangles, bool invertColors, int moduleSize,
                                        int textHeight, int requestedWidth)
        {
        }
    }
}
