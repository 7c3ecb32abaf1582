/*
 * Builds a TextLine from a font and text, optionally underlined, for text that IsSupported
 * accepts.
 */
using SixLabors.Fonts;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface ITextLineFactory
    {
        bool IsSupported(string text);
        TextLine Create(Font font, string text, bool underline);
    }
}
