/*
 * Maps characters to two-byte printer codes and codes back to characters.
 */
namespace Ralsalor.Printers.TSeries.Services
{
    public interface IUnicodeSymbolConverter
    {
        byte[] ConvertToRalsalor(char value);
        char ConvertToUnicode(short value);
    }
}
