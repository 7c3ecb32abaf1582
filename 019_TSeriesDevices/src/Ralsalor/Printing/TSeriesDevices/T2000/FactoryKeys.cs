using Ralsalor.Printing.TSeriesDevices.T2000.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.Validators;

namespace Ralsalor.Printing.TSeriesDevices.T2000
{
    /// <summary>
    /// Registration names of the T2000 factories and validators; each differs from the names the
    /// other device modules use, so no registration replaces another.
    /// </summary>
    internal static class FactoryKeys
    {
        public const string T2000MarkerFormatGroupFactoryCode = "T2000MarkerFormatGroupFactory";

        public const string T2000UnicodeCharacterCollectionFactory = nameof(RalsalorT2000UnicodeCharacterCollectionFactory);

        public const string TooBigFontForCurrentNumberOfLinesInMarkerValidator = nameof(T2000TooBigFontForCurrentNumberOfLinesInMarkerValidator);

        public const string SymbolSizeValidator = nameof(T2000SymbolSizeValidator);

        public const string FontSizeValidator = nameof(T2000FontSizeValidator);
    }
}
