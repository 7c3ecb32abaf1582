/*
 * Flags T2000 markers whose font is too large for their number of lines, counting each text box as
 * one line. Only the first text box's font size is examined, and it stands for the whole marker.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.TSeriesDevices.Validators;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Validators
{
    public class T2000TooBigFontForCurrentNumberOfLinesInMarkerValidator : IMarkerValidator
    {
        public bool CanBeUsed(int printerId, IMedia media)
        {
            return printerId == PrintersCodes.T2000;
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            List<IValidationInfo> validatorsResult = new List<IValidationInfo>();

            // The count of this list is the line count the checks below use.
            var textBoxesSettings = markerViewModel.GetComponentsSettings().OfType<ITextBoxSettings>().ToList();

            ITextBoxSettings selectedItem = textBoxesSettings.FirstOrDefault();

            // Mora postojati barem jedna textboxica u markeru
            if (selectedItem == null)
            {
                // A marker without text boxes yields an empty list, not an error.
                return validatorsResult;
            }

            // Ako je čcionica prevelika 4. ili 6. u dva reda
            if (selectedItem.FontSize == 6m || selectedItem.FontSize == 4m)
            {
                // Example: the first text box is 4 mm and there are two text boxes, so one
                // TooBigFontForTwoLinesMarker is added; with one or three text boxes this check
                // adds nothing.
                if (textBoxesSettings.Count == 2)
                {
                    validatorsResult.Add(RalsalorValidationInfo.TooBigFontForTwoLinesMarker);
                }
            }

            // Ako je čcionica prevelika od 3. u tri reda
            if (selectedItem.FontSize > 2m && textBoxesSettings.Count == 3)
            {
                // Example: 2.6 mm with three text boxes is flagged and 2 mm is not; 4 or 6 mm with
                // three text boxes is flagged only here. Four or more text boxes trigger neither
                // check.
                validatorsResult.Add(RalsalorValidationInfo.TooBigFontForThreeLinesMarker);
            }

            return validatorsResult;
        }
    }
}
