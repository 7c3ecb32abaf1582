/*
 * Contract for resolving a font family name into a SixLabors FontFamily.
 */
using SixLabors.Fonts;

namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface IFontCollectionService
    {
        FontFamily Find(string fontFamily);
    }
}
