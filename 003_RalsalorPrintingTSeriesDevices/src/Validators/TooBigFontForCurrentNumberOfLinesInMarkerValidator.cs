/*
 * Warns that the first text box's font size is too big for a marker with two or three text boxes.
 * The size comes only from the first box, while the count covers all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class TooBigFontForCurrentNumberOfLinesInMarkerValidator : RalsalorValidatorBase
    {
        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            var textBoxSettingsList =
                markerViewModel.GetComponentsSettings().OfType<ITextBoxSettings>().ToList();
            var textBoxSettings =
                textBoxSettingsList.FirstOrDefault();
            if (textBoxSettings == null)
            {
                return result;
            }

            // Exactly two boxes with the first at size 6 is the only two-box case that is flagged.
            if ((textBoxSettings.FontSize == 6) && (textBoxSettingsList.Count == 2))
            {
                result.Add(RalsalorValidationInfo.TooBigFontForTwoLinesMarker);
            }
            // With three boxes any size but 1.3 is flagged, so a first box at size 2 triggers the
            // warning even if the other two are 1.3.
            if ((textBoxSettings.FontSize != 1.3m) && (textBoxSettingsList.Count == 3))
            {
                result.Add(RalsalorValidationInfo.TooBigFontForThreeLinesMarker);
            }

            return result;
        }
    }
}
