/*
 * Declares conversion of a short to a char, and a char to bytes.
 */
namespace Ralsalor.Core.Services
{
    public interface IUnicodeSymbolConverter
    {
        char ConvertToUnicode(short value);
        byte[] ConvertToRalsalor(char value);
    }
}
