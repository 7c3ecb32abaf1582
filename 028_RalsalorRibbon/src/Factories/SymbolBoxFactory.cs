using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Ralsalor.Ribbon.Properties;
using Ralsalor.Ribbon.ViewModels;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Four named symbol sets: currency and other signs, European letters, Cyrillic letters and
    /// electrical signs. Each picker gets its own symbol items.
    /// </summary>
    public class SymbolBoxFactory : ISymbolBoxFactory
    {
        private const string CurrencyAndOther = "€£$¥¢©®™°±×÷µ§¶•½¼¾²³";
        private const string European = "ÄÖÜäöüßÀÁÂÇÈÉÊËÌÍÎÏÑÒÓÔÙÚÛàáâçèéêëìíîïñòóôùúûĄĆĘŁŃŚŹŻąćęłńśźż";
        private const string Cyrillic = "АБВГДЕЁЖЗИЙКЛМНОПРСТУФХЦЧШЩЪЫЬЭЮЯабвгдеёжзийклмнопрстуфхцчшщъыьэюя";
        private const string Electrical = "ΩΔΦπ∞≈≠≤≥√∑⏚⎓∿⚡↑↓←→↔";

        public SymbolBoxViewModel<char?, SymbolIcon, SymbolCollection> CreateSymbolBox(DelegateCommand<char?> command)
        {
            var sets = new Dictionary<string, SymbolCollection>
            {
                [Resources.SymbolBoxCurrencyAndOtherGroup] = CreateCollection(CurrencyAndOther),
                [Resources.SymbolBoxEuropeanGroup] = CreateCollection(European),
                [Resources.SymbolBoxCyrillicGroup] = CreateCollection(Cyrillic),
                [Resources.SymbolBoxElectricalGroup] = CreateCollection(Electrical)
            };

            var symbolBox = new SymbolBoxViewModel<char?, SymbolIcon, SymbolCollection>(command, sets);
            symbolBox.SelectedSymbolSet = sets.First();
            return symbolBox;
        }

        private static SymbolCollection CreateCollection(string symbols)
        {
            var collection = new SymbolCollection();
            collection.AddRange(symbols.Select(e => new SymbolIcon(e)));
            return collection;
        }
    }
}
