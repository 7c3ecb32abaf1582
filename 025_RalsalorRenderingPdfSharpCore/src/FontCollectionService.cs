/*
 * Looks up font families among the installed system fonts, falling back to the Arial family
 * whenever the requested family name is not found.
 */
using Ralsalor.Rendering.PdfSharpCore.Abstract;
using SixLabors.Fonts;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class FontCollectionService : IFontCollectionService
    {
        private readonly IReadOnlyFontCollection _cache;
        private readonly FontFamily _defaultFamily;

        public FontCollectionService()
        {
            _cache = SystemFonts.Collection;
            _defaultFamily = _cache.Get("Arial");
        }

        public FontFamily Find(string fontFamily)
        {
            // On a miss the default family fetched in the constructor is returned.
            if (_cache.TryGet(fontFamily, out var family))
                return family;
            return _defaultFamily;
        }
    }
}
