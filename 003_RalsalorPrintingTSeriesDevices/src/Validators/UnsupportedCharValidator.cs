/*
 * Rejects text boxes that contain characters the T-series printers cannot print. Printable ASCII
 * and characters in CharacterConstants.ToOverride pass directly. Any other character is converted
 * by IUnicodeSymbolConverter into a two-byte printer code, which passes only if it lies in one of
 * the supportedChars ranges. One UnsupportedChar error is added for each text box with at least
 * one rejected character.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.TSeriesDevices.Model;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class UnsupportedCharValidator : RalsalorValidatorBase, IMarkerValidator
    {
        public const string ValidatorKey = nameof(UnsupportedCharValidator);

        private readonly IUnicodeSymbolConverter unicodeSymbolConverter;
        /// <summary>
        /// Each range includes Minimum and excludes Maximum, as tested in IsUnsupportedChar, so 128
        /// is accepted while 173 is rejected; the order of the list does not affect the check.
        /// </summary>
        private readonly IList<Range<int>> supportedChars = new List<Range<int>>
        {
            new Range<int>(128, 173),
            new Range<int>(176, 242),
            new Range<int>(288, 321),
            new Range<int>(336, 369),
            new Range<int>(544, 553),
            new Range<int>(560, 569),
            new Range<int>(768, 799),

            new Range<int>(1024, 1044),
            new Range<int>(800, 813),
            new Range<int>(816, 829),
        };

        public UnsupportedCharValidator(IUnicodeSymbolConverter unicodeSymbolConverter)
        {
            this.unicodeSymbolConverter = unicodeSymbolConverter;
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            foreach (ITextBoxComponentViewModel viewModel in markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().ToList())
            {
                if (viewModel.Chars.Any(this.IsUnsupportedChar))
                {
                    result.Add(RalsalorValidationInfo.UnsupportedChar);
                }
            }
            return result;
        }

        private bool IsUnsupportedChar(ITextBoxCharViewModel x)
        {
            var c = x.Character;
            if ((c < 127 && c >= 32) || CharacterConstants.ToOverride.Contains(c))
            {
                return false;
            }
            var charInRalsalor = this.unicodeSymbolConverter.ConvertToRalsalor(c);
            // A character the converter cannot map has no printer code and is treated as
            // unsupported.
            if (charInRalsalor == null)
            {
                return true;
            }
            // The first element is the high byte and the second the low byte: bytes 3 and 5 give
            // 3*256+5 = 773, which falls in the 768 to 799 range and passes.
            var code = (charInRalsalor[0] << 8) + charInRalsalor[1];
            return !this.supportedChars.Any(y => y.Minimum <= code && y.Maximum > code);
        }
    }
}
