/*
 * Supplies one named group of Private Use Area characters for printers identified as grid reliant.
 */
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Properties;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class GridReliantUnicodeCharacterCollectionFactory : IUnicodeCharacterCollectionFactory
    {
        public bool IsSupported(int printerId)
        {
            return PrintersCodes.IsGridReliantPrinter(printerId);
        }

        public IDictionary<string, List<char>> CreateUnicodeCharacterCollection()
        {
            var dictionary = new Dictionary<string, List<char>>();

            var symbolBox = new List<char>();
            // Adding 57344 (0xE000) shifts each value into the Unicode Private Use Area: 0x00B0
            // becomes 0xE0B0, and the 66 values end at 0xE0F1; the next range gives 0xE400 to
            // 0xE413.
            Enumerable.Range(0x00B0, 66).ForEach(x => symbolBox.Add((char)(x + 57344)));
            Enumerable.Range(0x0400, 20).ForEach(x => symbolBox.Add((char)(x + 57344)));
            dictionary.Add(Resources.SymbolBoxElectricalGroup, symbolBox);

            return dictionary;
        }
    }
}
