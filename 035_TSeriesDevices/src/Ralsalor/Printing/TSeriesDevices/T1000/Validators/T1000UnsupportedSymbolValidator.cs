/*
 * Flags characters a T1000 cannot print. It supplies the ranges and the warning entry that the
 * base class's check works with, and it accepts printable ASCII and the
 * CharacterConstants.ToOverride characters before any base check runs.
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
    public class T1000UnsupportedSymbolValidator : UnsupportedSymbolValidatorBase, IMarkerValidator
    {
        private readonly IList<Range<int>> _ranges;
        private readonly ValidationInfo _unsupportedSymbol;

        public T1000UnsupportedSymbolValidator(IUnicodeSymbolConverter unicodeSymbolConverter)
            : base(unicodeSymbolConverter)
        {
            _unsupportedSymbol = RalsalorValidationInfo.UnsupportedT1000Symbol;
            // These two ranges are what the base class sees through Ranges; the T800 validator
            // passes these same two plus two more.
            _ranges = new List<Range<int>>
            {
                new Range<int>(0x320, 0x32D),
                new Range<int>(0x330, 0x33D)
            };
        }

        public bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T1000;
        }

        /// <summary>
        /// printerId is not used; the base Validate takes only the marker.
        /// </summary>
        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            return base.Validate(markerViewModel);
        }

        protected override bool IsNotSupported(ITextBoxCharViewModel textBoxCharViewModel)
        {
            var ch = textBoxCharViewModel.Character;

            // Because && binds tighter than ||, this reads as (32 <= ch < 127) or an override
            // character. For example, 'A' (65) returns false at once, while 127 and control
            // characters go on to the base check.
            if (ch < 127 && ch >= 32 || CharacterConstants.ToOverride.Contains(ch))
            {
                return false;
            }

            return base.IsNotSupported(textBoxCharViewModel);
        }

        protected override IList<Range<int>> Ranges => _ranges;

        protected override ValidationInfo UnsupportedSymbol => _unsupportedSymbol;
    }
}
