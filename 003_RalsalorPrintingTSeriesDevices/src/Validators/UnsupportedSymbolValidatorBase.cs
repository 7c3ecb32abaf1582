/*
 * Adds a ValidationInfo supplied by the derived class once for every text box that holds at least
 * one unprintable character. Each character goes through
 * IUnicodeSymbolConverter.ConvertToRalsalor. A null result, or a two-byte index inside any range
 * from Ranges, marks the character unsupported.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.TSeriesDevices.Model;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public abstract class UnsupportedSymbolValidatorBase
    {
        private readonly IUnicodeSymbolConverter _unicodeSymbolConverter;

        protected abstract IList<Range<int>> Ranges { get; }

        protected abstract ValidationInfo UnsupportedSymbol { get; }

        protected UnsupportedSymbolValidatorBase(IUnicodeSymbolConverter unicodeSymbolConverter)
        {
            _unicodeSymbolConverter = unicodeSymbolConverter;
        }

        protected virtual bool IsNotSupported(ITextBoxCharViewModel textBoxCharViewModel)
        {
            var ralsalorIndex = _unicodeSymbolConverter.ConvertToRalsalor(textBoxCharViewModel.Character);

            // A character with no mapping fails no matter what Ranges holds.
            if (ralsalorIndex == null)
            {
                return true;
            }

            // Combines the two bytes big-endian; for example, bytes 2 and 16 give 2 * 256 + 16 =
            // 528.
            var unicodeSymbol = (ralsalorIndex[0] << 8) + ralsalorIndex[1];

            // Minimum is inclusive and Maximum exclusive, so a range of 528 to 560 catches 528 but
            // not 560.
            return Ranges.Any(x => x.Minimum <= unicodeSymbol && x.Maximum > unicodeSymbol);
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel)
        {
            var result = new List<IValidationInfo>();

            // Results are per text box, so two failing text boxes give two identical entries.
            foreach (var textBoxComponentViewModel in markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().ToList())
            {
                if (textBoxComponentViewModel.Chars.Any(IsNotSupported))
                {
                    result.Add(UnsupportedSymbol);
                }
            }

            return result;
        }
    }
}
