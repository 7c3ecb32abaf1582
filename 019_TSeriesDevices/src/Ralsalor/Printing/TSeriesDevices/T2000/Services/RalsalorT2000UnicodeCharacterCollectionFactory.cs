/*
 * Builds the T2000 symbol picker contents by taking the T800 collection from the base factory and
 * appending characters to its electrical, currency and European groups. Each added character comes
 * from a printer symbol code run through the same converter instance the base receives.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Properties;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.TSeriesDevices.Services;


namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    public class RalsalorT2000UnicodeCharacterCollectionFactory : RalsalorT800UnicodeCharacterCollectionFactory
    {
        #region Fields

        private readonly IUnicodeSymbolConverter _unicodeSymbolConverter;

        #endregion

        #region Constructors

        public RalsalorT2000UnicodeCharacterCollectionFactory(IUnicodeSymbolConverter unicodeSymbolConverter)
            : base(unicodeSymbolConverter)
        {
            _unicodeSymbolConverter = unicodeSymbolConverter;
        }

        #endregion

        #region Methods

        public override bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.T2000;
        }

        public override IDictionary<string, List<char>> CreateUnicodeCharacterCollection()
        {
            // The indexers below need the base dictionary to already hold all three group keys;
            // reading a missing key from an IDictionary throws KeyNotFoundException.
            IDictionary<string, List<char>> unicodeCharacterCollection = base.CreateUnicodeCharacterCollection();

            // Range(0x0400, 20) yields codes 0x0400 through 0x0413, and each one is cast to short
            // before conversion.
            List<char> unicodesOfElectrical = Enumerable.Range(0x0400, 20)
                .Select(i => _unicodeSymbolConverter.ConvertToUnicode((short)i)).ToList();
            unicodeCharacterCollection[Resources.SymbolBoxElectricalGroup].AddRange(unicodesOfElectrical);

            unicodeCharacterCollection[Resources.SymbolBoxCurrencyAndOtherGroup].Add(_unicodeSymbolConverter.ConvertToUnicode(0x031E));

            // Covers codes 0x0300 through 0x031D.
            List<char> unicodesOfEuropean = Enumerable.Range(0x0300, 30)
                .Select(i => _unicodeSymbolConverter.ConvertToUnicode((short)i)).ToList();
            unicodeCharacterCollection[Resources.SymbolBoxEuropeanGroup].AddRange(unicodesOfEuropean);

            // Adds 0x0320 through 0x032C and 0x0330 through 0x033C, 13 codes each, which leaves
            // out 0x032D through 0x032F; nothing checks these against characters the group already
            // holds.
            List<char> unexpectedOfEuropean = new List<char>();
            unexpectedOfEuropean.AddRange(Enumerable.Range(0x0320, 13)
                .Select(i => _unicodeSymbolConverter.ConvertToUnicode((short)i)));
            unexpectedOfEuropean.AddRange(Enumerable.Range(0x0330, 13)
                .Select(i => _unicodeSymbolConverter.ConvertToUnicode((short)i)));
            unicodeCharacterCollection[Resources.SymbolBoxEuropeanGroup].AddRange(unexpectedOfEuropean);
            return unicodeCharacterCollection;
        }

        #endregion
    }
}
