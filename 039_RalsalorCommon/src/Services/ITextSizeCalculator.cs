/*
 * Measures how many pixels a text needs in a given font style, optionally using typographic
 * formatting.
 */
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface ITextSizeCalculator
    {
        FontArea CalculateSize(IFontStyle fontStyle, string text, bool useTypographicFormatForText);
        FontArea CalculateSize(IFontStyle fontStyle, string text);
    }
}
