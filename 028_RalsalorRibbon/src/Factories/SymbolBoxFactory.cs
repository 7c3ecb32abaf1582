using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Ralsalor.Core.Factories;
using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// The symbol sets of the printer, one per named list of the character collection factory
    /// that supports it (IUnicodeCharacterCollectionFactory, registered by the printer modules).
    /// Each picker gets its own symbol items.
    /// </summary>
    public class SymbolBoxFactory : ISymbolBoxFactory
    {
        private readonly IUnicodeCharacterCollectionFactory[] _unicodeCharacterCollectionFactories;

        public SymbolBoxFactory(IUnicodeCharacterCollectionFactory[] unicodeCharacterCollectionFactories)
        {
            _unicodeCharacterCollectionFactories = unicodeCharacterCollectionFactories;
        }

        public SymbolBoxViewModel<char?, SymbolIcon, SymbolCollection> CreateSymbolBox(int printerId, DelegateCommand<char?> command)
        {
            var sets = _unicodeCharacterCollectionFactories.First(factory => factory.IsSupported(printerId))
                .CreateUnicodeCharacterCollection()
                .ToDictionary(set => set.Key, set => CreateCollection(set.Value));

            var symbolBox = new SymbolBoxViewModel<char?, SymbolIcon, SymbolCollection>(command, sets);
            symbolBox.SelectedSymbolSet = sets.First();
            return symbolBox;
        }

        private static SymbolCollection CreateCollection(IEnumerable<char> symbols)
        {
            var collection = new SymbolCollection();
            collection.AddRange(symbols.Select(e => new SymbolIcon(e)));
            return collection;
        }
    }
}
