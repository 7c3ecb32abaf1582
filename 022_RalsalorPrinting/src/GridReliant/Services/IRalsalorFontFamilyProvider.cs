/*
 * Supplies the symbol FontFamily that FontStyleFactory passes into each FontStyle.
 */
using System.Drawing;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IRalsalorFontFamilyProvider
    {
        FontFamily RalsalorSymbolFont { get; }
    }
}
