/*
 * Answers whether a character counts as a symbol by delegating each check to
 * SymbolHelper.IsElectricSymbol.
 */
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MelsaRel.Thermo.Services
{
    public class DetermineSymbolService : IDetermineSymbolService
    {
        public bool IsSymbol(char character) => SymbolHelper.IsElectricSymbol(character);
    }
}
