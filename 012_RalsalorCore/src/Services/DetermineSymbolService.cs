/*
 * Answers the symbol check by passing each character to SymbolHelper.IsElectricSymbol, so what
 * counts as a symbol is decided entirely there.
 */
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Core.Services
{
    /// <inheritdoc />
    public class DetermineSymbolService : IDetermineSymbolService
    {
        /// <inheritdoc />
        public bool IsSymbol(char character)
        {
            return SymbolHelper.IsElectricSymbol(character);
        }
    }
}
