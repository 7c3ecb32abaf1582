using System.Drawing;

namespace Ralsalor.Rendering.Drawing
{
    public interface IRalsalorFontFamilyProvider
    {
        /// <summary>
        /// The GDI+ family of the Ralsalor symbol font, used for text parts of the Symbol type.
        /// </summary>
        FontFamily RalsalorSymbolFont { get; }
    }
}
