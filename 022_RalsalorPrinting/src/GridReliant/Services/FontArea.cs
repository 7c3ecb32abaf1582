/*
 * Holds a font's height and width in pixels as two read-only values set at construction.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    public class FontArea
    {
        public FontArea(int fontHeightPx, int fontWidthPx)
        {
            FontHeightPx = fontHeightPx;
            FontWidthPx = fontWidthPx;
        }

        public int FontHeightPx { get; }

        public int FontWidthPx { get; }
    }
}
