/*
 * Adds a T2000 rule to the shared symbol size check. Only text boxes with a 1.3 mm font are
 * examined. Each one goes through the base check and is then flagged with CzechNotSupported if it
 * holds any character from the CzechChars set, which the constructor fills. Validate is declared
 * with new. Callers through a base-class reference reach the base method, while callers through
 * IMarkerValidator reach this one, because the class lists the interface again.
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
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printing.TSeriesDevices.Validators;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Validators
{
    public class T2000SymbolSizeValidator : SymbolSizeValidatorBase, IMarkerValidator
    {
        /** Set čeških slova, potrebna je posebna provjera za njih */
        protected readonly HashSet<char> CzechChars = new HashSet<char>();

        /// <summary>
        /// The two inclusive code ranges give 13 codes each; codes 813 to 815 are skipped. Each
        /// code is converted once, and the HashSet drops duplicate characters.
        /// </summary>
        public T2000SymbolSizeValidator(IUnicodeSymbolConverter unicodeSymbolConverter)
            : base(unicodeSymbolConverter)
        {
            //Inicijalizacija čeških slova
            for (short sym = 800; sym <= 812; sym++)
            {
                CzechChars.Add(unicodeSymbolConverter.ConvertToUnicode(sym));
            }
            for (short sym = 816; sym <= 828; sym++)
            {
                CzechChars.Add(unicodeSymbolConverter.ConvertToUnicode(sym));
            }
        }

        public bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T2000;
        }

        public new IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var validatorsResult = new List<IValidationInfo>();

            // Only text box components are kept. A text box whose settings are not
            // ITextBoxSettings yields null in the filter below and is never checked.
            var textBoxes = markerViewModel.ComponentsViewModel
                .OfType<ITextBoxComponentViewModel>()
                .ToList();

            //Provjera samo za TextBox-eve sa veličinom slova od 1.3mm
            foreach (var textBoxComponentViewModel in textBoxes.Where(x => (x.Settings as ITextBoxSettings)?.FontSize == 1.3m))
            {
                // Every matching text box appends to the same list, so one marker can return
                // several entries.
                Validate1Point3MillimeterFontInternal(validatorsResult, printerId, textBoxComponentViewModel);
            }

            return validatorsResult;
        }

        protected override void Validate1Point3MillimeterFontInternal(List<IValidationInfo> result, int printerId, ITextBoxComponentViewModel textBoxComponentViewModel)
        {
            base.Validate1Point3MillimeterFontInternal(result, printerId, textBoxComponentViewModel);

            // At most one CzechNotSupported entry per text box, however many such characters it
            // holds.
            if (textBoxComponentViewModel.Chars.Any(x => CzechChars.Contains(x.Character)))
            {
                result.Add(RalsalorValidationInfo.CzechNotSupported);
            }
        }
    }
}
