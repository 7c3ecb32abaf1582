/*
 * Builds the frame between a page's edge and its printable area as a path string.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class PageGeometryService : IPageGeometryService
    {
        public string GeneratePrinterHardwareMarginPath(double pageWidth, double pageHeight, double originHorizontal, double originVertical)
        {
            var borderRectangle = new RectangleGeometry(new Rect(new Point(0, 0), new Size(pageWidth, pageHeight)));
            // The inner rectangle is inset by the origin on every side: a 100 by 200 page with
            // origin 5, 10 gives an inner area at (5, 10) of size 90 by 180. Excluding it from the
            // full page leaves only the border.
            var paperRectangle = new RectangleGeometry(new Rect(new Point(originHorizontal, originVertical), new Size(pageWidth - (originHorizontal * 2), pageHeight - (originVertical * 2))));
            return Geometry.Combine(borderRectangle, paperRectangle, GeometryCombineMode.Exclude, Transform.Identity).ToString(CultureInfo.InvariantCulture);
        }
    }
}
