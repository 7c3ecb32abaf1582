/*
 * Returns the Ralsalor symbol font, typed as whatever font class the caller requests.
 */
namespace Ralsalor.Rendering.PdfSharpCore.Abstract
{
    public interface IRalsalorFontFamilyProvider
    {
        TFont RalsalorSymbolFont<TFont>();
    }
}
