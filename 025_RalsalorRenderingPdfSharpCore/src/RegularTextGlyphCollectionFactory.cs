/*
 * Builds glyph collections for text that is not underlined. It asks the geometry wrapper for the
 * glyph outlines and for three measured rectangles (size, bounds and advance). All four go into a
 * RegularTextGlyphCollection, which works out the final box and position.
 */
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.Fonts;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class RegularTextGlyphCollectionFactory : ITextGlyphCollectionFactory
    {
        private readonly ITextGeometryWrapper _textGeometryWrapper;

        public RegularTextGlyphCollectionFactory(ITextGeometryWrapper textGeometryWrapper)
        {
            _textGeometryWrapper = textGeometryWrapper;
        }

        public bool IsSupported(bool isUnderline)
        {
            // Returns true only when isUnderline is false, leaving underlined text to other
            // factories.
            return !isUnderline;
        }

        public ITextGlyphCollection CreateFor(string content, double x, double y, TextOptions options)
        {
            var glyphs = _textGeometryWrapper.GenerateGlyphs(content, x, y, options);
            var size = _textGeometryWrapper.MeasureSize(content, options);
            var bounds = _textGeometryWrapper.MeasureBounds(content, options);
            var advance = _textGeometryWrapper.MeasureAdvance(content, options);

            return new RegularTextGlyphCollection(glyphs, size, bounds, advance);
        }
    }
}
