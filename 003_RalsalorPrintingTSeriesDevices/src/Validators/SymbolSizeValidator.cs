/*
 * Warns about characters that may print badly at font size 1.3. The constructor fills two lookup
 * tables by converting fixed ranges of device symbol codes through a
 * RalsalorUnicodeSymbolConverter. Validate passes each text box whose settings carry size 1.3 to
 * ValidateSymbolSize, which checks its characters against a fixed Unicode range and against both
 * tables. Results accumulate across text boxes, so one marker can yield the same warning several
 * times.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class SymbolSizeValidator : RalsalorValidatorBase
    {
        /// <summary>
        /// The stored values are always false, and only ContainsKey reads these dictionaries.
        /// </summary>
        private readonly IDictionary<char, bool> _cyrylicCharacter = new Dictionary<char, bool>();
        private readonly IDictionary<char, bool> _smallSymbol = new Dictionary<char, bool>();

        public SymbolSizeValidator()
        {
            var converter = new RalsalorUnicodeSymbolConverter();
            short i;
            // Loop bounds are inclusive, so 288 through 320 is 33 codes. Dictionary.Add throws if
            // a converted character is already a key, so these ranges must convert to distinct
            // characters.
            for (i = 288; i <= 320; i++)
            {
                _cyrylicCharacter.Add(converter.ConvertToUnicode(i), false);
            }
            for (i = 544; i <= 552; i++)
            {
                _smallSymbol.Add(converter.ConvertToUnicode(i), false);
            }
            for (i = 560; i <= 568; i++)
            {
                _smallSymbol.Add(converter.ConvertToUnicode(i), false);
            }
            for (i = 336; i <= 368; i++)
            {
                _cyrylicCharacter.Add(converter.ConvertToUnicode(i), false);
            }
            for (i = 768; i <= 798; i++)
            {
                _smallSymbol.Add(converter.ConvertToUnicode(i), false);
            }
            // Unlike the earlier loops, this one is guarded, so characters it shares with the
            // small-symbol table are skipped instead of throwing.
            for (i = 128; i <= 172; i++)
            {
                var character = converter.ConvertToUnicode(i);
                if (!_smallSymbol.ContainsKey(character))
                {
                    _smallSymbol.Add(character, false);
                }
            }
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            IList<IValidationInfo> result = new List<IValidationInfo>();

            var componentViewModels = markerViewModel.ComponentsViewModel;
            var textBoxComponentViewModels = componentViewModels.OfType<ITextBoxComponentViewModel>().ToList();
            foreach (var textBoxComponentViewModel in textBoxComponentViewModels)
            {
                var ralsalorTextBoxSettings = textBoxComponentViewModel.Settings as ITextBoxSettings;
                if ((ralsalorTextBoxSettings != null) &&
                    (ralsalorTextBoxSettings.FontSize == 1.3m))
                {
                    ValidateSymbolSize(result, printerId, textBoxComponentViewModel);
                }
            }

            return result;
        }

        private void ValidateSymbolSize(ICollection<IValidationInfo> result, int printerId,
            ITextBoxComponentViewModel textBoxComponentViewModel)
        {
            // Each check runs on its own, so a text box holding both a character in 0xE000–0xF7FF
            // and a small-table character adds TooSmallSymbol twice.
            if (textBoxComponentViewModel.Chars.Any(x => (x.Character >= 0xE000) && (x.Character <= 0xF7FF)))
            {
                result.Add(RalsalorValidationInfo.TooSmallSymbol);
            }
            if (textBoxComponentViewModel.Chars.Any(x => _smallSymbol.ContainsKey(x.Character)))
            {
                result.Add(RalsalorValidationInfo.TooSmallSymbol);
            }
            // A T800 id gets the 'not supported' result, and any other printer id gets the 'may
            // not be supported' one.
            if (textBoxComponentViewModel.Chars.Any(x => _cyrylicCharacter.ContainsKey(x.Character)))
            {
                result.Add(printerId == PrintersCodes.T800
                    ? RalsalorValidationInfo.CyrilicNotSupported
                    : RalsalorValidationInfo.CyrilicMayNotBeSupported);
            }
        }
    }
}
