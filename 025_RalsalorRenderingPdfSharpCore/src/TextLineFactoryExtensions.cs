/*
 * Produces glyph outlines and boxes for underline text. The factory renders the content with an
 * extra "y" appended but measures the content alone. UnderlineTextGlyphCollection then drops the
 * last path, so the outlines match the content while Height still spans the full set of paths.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Ralsalor.Common.Models;
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.Fonts;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class UnderlineTextGlyphCollection : ITextGlyphCollection
    {
        public Container Bounds { get; set; }
        public IPathCollection Glyphs { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public UnderlineTextGlyphCollection(
            IPathCollection pathCollection,
            FontRectangle fontRectangle)
        {
            // Keeps every path but the last. Bounds take X and width from the kept glyphs and Y
            // and height from the full collection. An empty collection gives Take(-1), which
            // yields no paths.
            var count = pathCollection.Count();

            var paths = pathCollection.Take(count - 1);

            Glyphs = new PathCollection(paths);

            Width = fontRectangle.Width;

            Bounds = new Container(
                 Glyphs.Bounds.X,
                 pathCollection.Bounds.Y,
                 Glyphs.Bounds.Width,
                 pathCollection.Bounds.Height);
        }

        public UnderlineTextGlyphCollection(
                IPathCollection pathCollection,
                FontRectangle size,
                FontRectangle bounds,
                FontRectangle advance)
        {
            // Zero-area paths are removed before the last remaining one is dropped, so a path with
            // no area cannot be the one dropped.
            var paths = pathCollection
                .Where(path => (path.Bounds.Width * path.Bounds.Height) > 0)
                .ToList();

            Glyphs = new PathCollection(paths.Take(paths.Count - 1));

            var rectangles = new[] { size, bounds, advance };

            var leftMost = rectangles.Min(rectangle => rectangle.Left);

            var rightMost = rectangles.Max(rectangle => rectangle.Right);

            var top = size.Top;

            var bottom = size.Bottom;

            // Bounds span the furthest left and right of the three measurements, with top and
            // bottom taken from the size alone.
            Bounds = new Container(leftMost, top, rightMost - leftMost, bottom - top);

            Height = new PathCollection(paths).Bounds.Height;

            Width = advance.Width;

            X = bounds.X;

            // Aligns the kept glyphs with the bottom of the measured bounds: with bounds Y 2,
            // height 20 and glyph height 15, Y is 7.
            Y = bounds.Y + (bounds.Height - Glyphs.Bounds.Height);
        }
    }

    public class UnderlineTextGlyphCollectionFactory : ITextGlyphCollectionFactory
    {
        private readonly ITextGeometryWrapper _textGeometryWrapper;

        public UnderlineTextGlyphCollectionFactory(ITextGeometryWrapper textGeometryWrapper)
        {
            _textGeometryWrapper = textGeometryWrapper;
        }

        public bool IsSupported(bool isUnderline)
        {
            return isUnderline;
        }

        public ITextGlyphCollection CreateFor(string content, double x, double y, TextOptions options)
        {
            var pathCollection = _textGeometryWrapper.GenerateGlyphs(content+"y", x, y, options);
            var size = _textGeometryWrapper.MeasureSize(content, options);
            var bounds = _textGeometryWrapper.MeasureBounds(content, options);
            var advance = _textGeometryWrapper.MeasureAdvance(content, options);
            return new UnderlineTextGlyphCollection(pathCollection, size, bounds, advance);
        }
    }
}
