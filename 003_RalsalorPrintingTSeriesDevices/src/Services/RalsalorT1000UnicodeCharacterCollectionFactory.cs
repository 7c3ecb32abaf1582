/*
 * Extends the T800 symbol collection for the T1000 printer. It takes the groups the base class
 * builds and appends more characters to the electrical, currency-and-other and European groups,
 * each one made by passing a device symbol code through the injected converter. IsSupported
 * matches only the T1000 code, which limits where this factory applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Properties;
using Ralsalor.Core.Services;
using IUnicodeSymbolConverter = Ralsalor.Printers.TSeries.Services.IUnicodeSymbolConverter;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public class RalsalorT1000UnicodeCharacterCollectionFactory : RalsalorT800UnicodeCharacterCollectionFactory
    {
        private readonly IUnicodeSymbolConverter _unicodeSymbolConverter;

        public RalsalorT1000UnicodeCharacterCollectionFactory(IUnicodeSymbolConverter unicodeSymbolConverter)
            : base(unicodeSymbolConverter)
        {
            _unicodeSymbolConverter = unicodeSymbolConverter;
        }

        public override bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.T1000;
        }

        public override IDictionary<string, List<char>> CreateUnicodeCharacterCollection()
        {
            // The three groups indexed below must already exist in the base dictionary, and the
            // added characters go after the ones the base supplied.
            IDictionary<string, List<char>> result = base.CreateUnicodeCharacterCollection();
            // Range(1024, 20) yields codes 1024 through 1043, and each becomes one character.
            var electricalRange = Enumerable.Range(1024, 20)
                .Select(x => _unicodeSymbolConverter.ConvertToUnicode((short) x)).ToList();
            result[Resources.SymbolBoxElectricalGroup].AddRange(electricalRange);

            result[Resources.SymbolBoxCurrencyAndOtherGroup].Add(_unicodeSymbolConverter.ConvertToUnicode(798));

            // Range(768, 30) covers 768 through 797, so code 798, added above to another group, is
            // not repeated here.
            var eurepeanRange = Enumerable.Range(768, 30)
                .Select(x => _unicodeSymbolConverter.ConvertToUnicode((short) x)).ToList();
            result[Resources.SymbolBoxEuropeanGroup].AddRange(eurepeanRange);

            return result;
        }
    }
}
