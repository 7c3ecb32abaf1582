/*
 * Supplies the symbol groups offered for the T800 printer. Each group is a list of characters
 * obtained by converting printer symbol codes through the injected converter, and is keyed by a
 * localized group name. Both methods are virtual, so a derived factory can claim another printer
 * or build different groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Printers.TSeries.Services;
using CoreResources = Ralsalor.Core.Properties.Resources;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public class RalsalorT800UnicodeCharacterCollectionFactory : IUnicodeCharacterCollectionFactory
    {
        private readonly IUnicodeSymbolConverter unicodeSymbolConverter;

        public RalsalorT800UnicodeCharacterCollectionFactory(IUnicodeSymbolConverter unicodeSymbolConverter)
        {
            this.unicodeSymbolConverter = unicodeSymbolConverter;
        }

        public virtual bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.T800;
        }

        public virtual IDictionary<string, List<char>> CreateUnicodeCharacterCollection()
        {
            var result = new Dictionary<string, List<char>>();

            // Codes 176 through 241, 66 in all.
            var rangeGroupCodes = Enumerable.Range(176, 66);
            List<char> electrical = rangeGroupCodes.Select(x => unicodeSymbolConverter.ConvertToUnicode((short)x)).ToList();
            result.Add(CoreResources.SymbolBoxElectricalGroup, electrical);

            List<char> currency = new List<char>
                {
                    unicodeSymbolConverter.ConvertToUnicode(168),
                    unicodeSymbolConverter.ConvertToUnicode(169),
                    unicodeSymbolConverter.ConvertToUnicode(170),
                    unicodeSymbolConverter.ConvertToUnicode(171),
                    unicodeSymbolConverter.ConvertToUnicode(172)
                };
            // Keys come from resources, so two groups with the same localized name would make Add
            // throw ArgumentException.
            result.Add(CoreResources.SymbolBoxCurrencyAndOtherGroup, currency);

            List<char> european = new List<char>();
            // Three code runs, added in this order: 128 to 167, 544 to 552 and 560 to 568.
            european.AddRange(Enumerable.Range(128, 40).Select(x => unicodeSymbolConverter.ConvertToUnicode((short)x)));
            european.AddRange(Enumerable.Range(544, 9).Select(x => unicodeSymbolConverter.ConvertToUnicode((short)x)));
            european.AddRange(Enumerable.Range(560, 9).Select(x => unicodeSymbolConverter.ConvertToUnicode((short)x)));
            result.Add(CoreResources.SymbolBoxEuropeanGroup, european);

            List<char> cyrillic = new List<char>();
            // Two runs of 33 codes each, 288 to 320 and 336 to 368.
            cyrillic.AddRange(Enumerable.Range(288, 33).Select(x => unicodeSymbolConverter.ConvertToUnicode((short)x)));
            cyrillic.AddRange(Enumerable.Range(336, 33).Select(x => unicodeSymbolConverter.ConvertToUnicode((short)x)));
            result.Add(CoreResources.SymbolBoxCyrillicGroup, cyrillic);

            return result;
        }
    }
}
