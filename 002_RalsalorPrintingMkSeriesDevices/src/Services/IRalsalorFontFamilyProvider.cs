/*
 * Supplies the GDI+ font family exposed as the symbol font.
 */
using System.Drawing;
using System.Drawing.Text;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IRalsalorFontFamilyProvider
    {
        FontFamily RalsalorSymbolFont { get; }
    }
}
