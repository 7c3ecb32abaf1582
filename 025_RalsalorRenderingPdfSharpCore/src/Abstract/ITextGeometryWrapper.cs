/*
 * Measures text and builds glyph outlines, with every call driven by SixLabors TextOptions.
 */
using SixLabors.Fonts;
using SixLabors.ImageSharp.Drawing;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface ITextGeometryWrapper
    {
        /// <summary>
        /// Size, bounds and advance are separate measurements, so callers pick the rectangle they
        /// need.
        /// </summary>
        FontRectangle MeasureSize(string content, TextOptions options);

        FontRectangle MeasureBounds(string content, TextOptions options);

        FontRectangle MeasureAdvance(string content, TextOptions options);

        /// <summary>
        /// Places the glyph outlines at x, y and returns them as paths.
        /// </summary>
        IPathCollection GenerateGlyphs(string content, double x, double y, TextOptions options);
    }
}
