/*
 * Describes one measured piece of text for layout: its content, font style, measured area,
 * vertical offset and whether it is an electric symbol, all fixed at construction.
 */
using Ralsalor.Common.Graphics;

namespace Ralsalor.Common.Models
{
    public class TextInfo
    {
        public IFontStyle FontStyle { get; }
        public IGraphicsRect FontArea { get; }
        public string Content { get; }
        public int OffsetY { get; }
        public bool IsElectricSymbol { get; }

        public TextInfo(string content, IFontStyle fontStyle, IGraphicsRect fontArea, bool isElectricSymbol, int offsetY)
        {
            Content = content;
            FontStyle = fontStyle;
            FontArea = fontArea;
            OffsetY = offsetY;
            IsElectricSymbol = isElectricSymbol;
        }
    }
}
