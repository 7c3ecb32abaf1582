namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Works on a single char, so a surrogate pair arrives as two separate calls.
    /// </summary>
    public interface IDetermineSymbolService
    {
        /// <summary>
        /// Determines if character is a symbol (character from Symbol font) much faster than <see cref="IFontService{TFont}"/>
        /// </summary>
        /// <param name="character"></param>
        /// <returns></returns>
        bool IsSymbol(char character);
    }
}
