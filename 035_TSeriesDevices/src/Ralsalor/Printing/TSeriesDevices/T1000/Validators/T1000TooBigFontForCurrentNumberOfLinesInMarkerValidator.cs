/*
 * For T800 and T1000 markers, flags a font too large for the marker's number of text lines. Only
 * the first text box's font size is compared against the total count of text box settings.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.TSeriesDevices.Validators;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Validators
{
    public class T1000TooBigFontForCurrentNumberOfLinesInMarkerValidator : IMarkerValidator
    {
        public bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T800 || printerId == PrintersCodes.T1000;
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            var textBoxViewModels = markerViewModel.GetComponentsSettings().OfType<ITextBoxSettings>().ToList();
            var markerFirstTextBox = textBoxViewModels.FirstOrDefault();
            // A marker with no text boxes produces an empty list.
            if (markerFirstTextBox == null) return result;

#pragma warning disable 1718
            // Counts are matched exactly. For example, two boxes with a first size of 6 give the
            // two-line entry, three boxes with a first size of 2 give the three-line entry, and
            // four boxes give nothing.
            if (markerFirstTextBox.FontSize == 6 && textBoxViewModels.Count == 2)
            {
                result.Add(RalsalorValidationInfo.TooBigFontForTwoLinesMarker);
            }

            if (markerFirstTextBox.FontSize != 1.3M && textBoxViewModels.Count == 3)
            {
                result.Add(RalsalorValidationInfo.TooBigFontForThreeLinesMarker);
            }
#pragma warning restore 1718

            return result;
        }
    }
}
