/*
 * For T1000 markers, finds each text box whose font size is exactly 1.3, runs the base class's 1.3
 * size checks on it, and then adds a "Cyrillic may not be supported" entry if that text box
 * contains any Russian character. The T800 validator runs the same flow but reports a different
 * entry.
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
using Ralsalor.Printing.TSeriesDevices.Validators;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Validators
{
    public class T1000SymbolSizeValidator : SymbolSizeValidatorBase, IMarkerValidator
    {
        public T1000SymbolSizeValidator(IUnicodeSymbolConverter unicodeSymbolConverter)
            : base(unicodeSymbolConverter)
        {
        }

        /// <summary>
        /// Applies to the T1000 printer id only; the media argument is ignored.
        /// </summary>
        public bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T1000;
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            // Works on the component view models rather than on the settings, because the check
            // needs each box's Chars list.
            var textBoxComponentViewModels = markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().ToList();

            foreach (var textBoxComponentViewModel in textBoxComponentViewModels)
            {
#pragma warning disable 1718
                // If Settings is not ITextBoxSettings, the `as` cast and `?.` yield null, null ==
                // 1.3M is false, and the box is skipped; decimal equality also makes 1.30M match.
                if ((textBoxComponentViewModel.Settings as ITextBoxSettings)?.FontSize == 1.3M)
                {
                    Validate1Point3MillimeterFontInternal(result, printerId, textBoxComponentViewModel);
                }
#pragma warning restore 1718
            }

            return result;
        }

        protected override void Validate1Point3MillimeterFontInternal(List<IValidationInfo> result, int printerId, ITextBoxComponentViewModel textBoxComponentViewModel)
        {
            base.Validate1Point3MillimeterFontInternal(result, printerId, textBoxComponentViewModel);

            // This runs once per matching box, so two 1.3 boxes that both contain Cyrillic add the
            // entry twice.
            if (textBoxComponentViewModel.Chars.Any(x => RussianChars.Contains(x.Character)))
            {
                result.Add(RalsalorValidationInfo.CyrillicMayNotBeSupported);
            }
        }

    }
}
