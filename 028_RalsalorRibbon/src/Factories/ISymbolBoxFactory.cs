using Prism.Commands;
using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Builds the symbol picker of a printer whose symbols run the given command.
    /// </summary>
    public interface ISymbolBoxFactory
    {
        SymbolBoxViewModel<char?, SymbolIcon, SymbolCollection> CreateSymbolBox(int printerId, DelegateCommand<char?> command);
    }
}
