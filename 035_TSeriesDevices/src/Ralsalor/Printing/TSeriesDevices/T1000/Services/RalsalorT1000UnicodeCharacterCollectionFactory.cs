/*
 * Builds the T1000 symbol palette from the T800 factory's grouped character lists. It appends
 * T1000 extras to three groups that already exist, turning each code into a character through the
 * shared symbol converter.
 */
namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core;
    using Ralsalor.Core.Properties;
    using Ralsalor.Printers.TSeries.Services;
    using Ralsalor.Printing.TSeriesDevices.Services;

    /// <inheritdoc />
    public class RalsalorT1000UnicodeCharacterCollectionFactory : RalsalorT800UnicodeCharacterCollectionFactory
    {
        #region Private Fields

        /// <summary>
        /// Kept so the extra codes go through the same converter the base received.
        /// </summary>
        private readonly IUnicodeSymbolConverter unicodeSymbolConverter;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public RalsalorT1000UnicodeCharacterCollectionFactory(IUnicodeSymbolConverter unicodeSymbolConverter) : base(unicodeSymbolConverter)
        {
            this.unicodeSymbolConverter = unicodeSymbolConverter;
        }

        #endregion

        #region Overrides of RalsalorT800UnicodeCharacterCollectionFactory

        /// <inheritdoc />
        public override bool IsSupported(int printerId)
        {
            // Matches only the T1000 printer id.
            return printerId == PrintersCodes.T1000;
        }

        /// <inheritdoc />
        public override IDictionary<string, List<char>> CreateUnicodeCharacterCollection()
        {
            // The three groups used below must already be keys here, or the dictionary indexer
            // throws KeyNotFoundException.
            var collection = base.CreateUnicodeCharacterCollection();

            var electricalDataSetList =
                Enumerable.Range(0x0400, 20).Select(this.ToUnicode).ToList();

            collection[Resources.SymbolBoxElectricalGroup].AddRange(electricalDataSetList);

            // 0x031E comes right after the European range 0x0300 to 0x031D, but it is filed under
            // currency and other.
            collection[Resources.SymbolBoxCurrencyAndOtherGroup].Add(this.unicodeSymbolConverter.ConvertToUnicode(0x031E));

            var europeanSet =
                Enumerable.Range(0x0300, 30).Select(this.ToUnicodeForEuropeanSet).ToList();

            collection[Resources.SymbolBoxEuropeanGroup].AddRange(europeanSet);

            return collection;
        }

        #endregion

        #region Private Methods

        private char ToUnicode(int value)
        {
            // The cast to short keeps the value, because every code passed here is at most 0x0413.
            return this.unicodeSymbolConverter.ConvertToUnicode((short)value);
        }

        private char ToUnicodeForEuropeanSet(int value)
        {
            return this.unicodeSymbolConverter.ConvertToUnicode((short)value);
        }

        #endregion
    }
}
