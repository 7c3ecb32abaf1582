/*
 * Flags a marker whose first text box uses font size 1.3 with narrow width, returning
 * UnsupportedFont in that case. It returns an empty list otherwise, including when the marker has
 * no text box settings.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class FontSizeValidator : RalsalorValidatorBase
    {
        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            IList<IValidationInfo> result = new List<IValidationInfo>();

            var textBoxSettings = markerViewModel.GetComponentsSettings().OfType<ITextBoxSettings>().FirstOrDefault();

            if (textBoxSettings == null)
            {
                return result;
            }

            // Only the first text box's settings are inspected, so later text boxes never trigger
            // this result.
            if ((textBoxSettings.FontSize == 1.3m) && (textBoxSettings.FontWidth == FontWidth.Narrow))
            {
                result.Add(RalsalorValidationInfo.UnsupportedFont);
            }

            return result;
        }
    }
}
