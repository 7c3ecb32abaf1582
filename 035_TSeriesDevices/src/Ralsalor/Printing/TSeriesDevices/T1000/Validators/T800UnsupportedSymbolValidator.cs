/*
 * Flags characters a T800 cannot print by handing the base class four code point ranges and the
 * T800 warning entry. Printable ASCII and the Ukrainian override characters are accepted before
 * the base check runs.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Validators;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Validators
{
    public class T800UnsupportedSymbolValidator : UnsupportedSymbolValidatorBase, IMarkerValidator
    {
        private readonly IList<Range<int>> _ranges;
        private readonly ValidationInfo _unsupportedSymbol;

        public T800UnsupportedSymbolValidator(IUnicodeSymbolConverter unicodeSymbolConverter)
            : base(unicodeSymbolConverter)
        {
            _unsupportedSymbol = RalsalorValidationInfo.UnsupportedT800Symbol;
            // This list holds the T1000 validator's two ranges plus two more, so a character
            // allowed on T1000 can still be flagged here.
            _ranges = new List<Range<int>>
            {
                new Range<int>(0x300, 0x31F),
                new Range<int>(0x400, 0x414),
                new Range<int>(0x320, 0x32D),
                new Range<int>(0x330, 0x33D)
            };
        }

        public bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T800;
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            // printerId is not passed on; the base Validate works from the marker alone.
            return base.Validate(markerViewModel);
        }

        protected override bool IsNotSupported(ITextBoxCharViewModel textBoxCharViewModel)
        {
            var ch = textBoxCharViewModel.Character;

            // Grouped as (32 <= ch < 127) or a Ukrainian override character. This uses a different
            // override set from the T1000 validator's ToOverride, so the two printers accept
            // different extra characters.
            if (ch < 127 && ch >= 32 || CharacterConstants.UkrainianCharactersToOverride.Contains(ch))
            {
                return false;
            }

            return base.IsNotSupported(textBoxCharViewModel);
        }

        protected override IList<Range<int>> Ranges => _ranges; 

        protected override ValidationInfo UnsupportedSymbol => _unsupportedSymbol;
    }
}
