/*
 * Holds the glyph outlines of a run of text together with its measured box. The outlines are taken
 * from the layout engine without their empty shapes. The box spans horizontally across the size,
 * bounds and advance rectangles, and vertically across the size rectangle. Width comes from the
 * advance, and the position aligns the glyphs' bottom with the bounds' bottom.
 */
using System.Linq;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.Fonts;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class RegularTextGlyphCollection : ITextGlyphCollection
    {
        public Container Bounds { get; set; }

        public IPathCollection Glyphs { get; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public RegularTextGlyphCollection(IPathCollection pathCollection, FontRectangle size, FontRectangle bounds,
            FontRectangle advance)
        {
            // Glyphs with zero area, for example spaces, are removed, so Glyphs.Bounds covers only
            // visible outlines.
            var paths = pathCollection.Where(path => path.Bounds.Width * path.Bounds.Height > 0);
            Glyphs = new PathCollection(paths);
            var fontRectangles = new[] {size, bounds, advance};
            // Left and right take the widest extent of the three rectangles, since the ink can
            // stick out past the advance or the measured size.
            var left = fontRectangles.Min(rectangle => rectangle.Left);
            var right = fontRectangles.Max(rectangle => rectangle.Right);
            var top = size.Top;
            var bottom = size.Bottom;

            Bounds = new Container(left, top, right - left, bottom - top);

            Height = Glyphs.Bounds.Height;
            Width = advance.Width;

            X = bounds.X;
            // Example: bounds Y 10 and height 20 with glyph height 15 gives Y 15, which puts the
            // glyph bottom at 30, the bottom of the bounds.
            Y = bounds.Y + (bounds.Height - Glyphs.Bounds.Height);
        }
    }
}
