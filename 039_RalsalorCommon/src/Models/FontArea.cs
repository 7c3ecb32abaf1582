/*
 * Pairs a measured text height and width in whole pixels, set once at construction.
 */
namespace Ralsalor.Common.Models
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
