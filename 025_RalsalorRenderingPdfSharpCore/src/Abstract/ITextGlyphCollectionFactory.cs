/*
 * Creates a glyph collection for positioned text; IsSupported picks a factory by whether
 * underlining is requested.
 */
using SixLabors.Fonts;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface ITextGlyphCollectionFactory
    {
        bool IsSupported(bool isUnderline);

        ITextGlyphCollection CreateFor(string content, double x, double y, TextOptions options);
    }
}
