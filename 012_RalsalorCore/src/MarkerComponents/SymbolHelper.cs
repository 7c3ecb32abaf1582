/*
 * Tests whether a character lies in the private-use ranges U+E000–U+E0FF or U+E400–U+E4FF.
 */
namespace Ralsalor.Core.MarkerComponents
{
    public static class SymbolHelper
    {
        public static bool IsElectricSymbol(char character) => character is >= '\uE000' and < '\uE100' or >= '\uE400' and < '\uE500';
    }
}
