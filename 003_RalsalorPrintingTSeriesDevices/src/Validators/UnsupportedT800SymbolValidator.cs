/*
 * Reports characters the T800 cannot print. CanBeUsed limits the validator to that printer id and
 * ignores the media. Validate adds UnsupportedT800Symbol for each text box that holds at least one
 * character from the listed code ranges or the single code 178.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class UnsupportedT800SymbolValidator : IMarkerValidator
    {
        /// <summary>
        /// Each pair is a lower and an upper code. The check includes the lower code and excludes
        /// the upper, so 58112 through 58142 and 58368 through 58387 match.
        /// </summary>
        private readonly IList<KeyValuePair<int, int>> _unsupportedUnicodeRanges = new List<KeyValuePair<int, int>>
        {
            new KeyValuePair<int, int>(58112, 58143),
            new KeyValuePair<int, int>(58368, 58388)
        };

        public bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T800;
        }

        private bool IsCharacterOutOfUnicodeRange(ITextBoxCharViewModel character)
        {
            var x = character.Character;
            return _unsupportedUnicodeRanges.Any(y => y.Key <= x && y.Value > x) || x == 178;
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            var componentViewModels = markerViewModel.ComponentsViewModel;
            var textBoxComponentViewModels = componentViewModels.OfType<ITextBoxComponentViewModel>().ToList();
            foreach (var textBoxComponentViewModel in textBoxComponentViewModels)
            {
                // The result is one entry per offending text box, not per character, so three bad
                // characters in one box give a single entry.
                if ( textBoxComponentViewModel.Chars.Any(c=> IsCharacterOutOfUnicodeRange(c)))
                {
                    result.Add(RalsalorValidationInfo.UnsupportedT800Symbol);
                }
            }

            return result;
        }
    }
}
