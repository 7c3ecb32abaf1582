/*
 * Rejects one pairing on the marker's first text box, font size 1.3 with FontWidth.One, by adding
 * UnsupportedFont. Markers without text box settings pass, and the printer id is unused.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using System.Collections.Generic;
using System.Linq;
using FontWidth = Norbeza.Core.Components.Enums.FontWidth;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class FontWidthValidator : RalsalorValidatorBase, IMarkerValidator
    {
        public const string ValidatorKey = nameof(FontWidthValidator);

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            var textBoxSetting = markerViewModel.GetComponentsSettings().OfType<ITextBoxSettings>().FirstOrDefault();

            if (textBoxSetting == null)
            {
                return result;
            }

            // Both conditions must hold: 1.3 with FontWidth.One fails, while 1.3 with another
            // width, or another size with FontWidth.One, passes.
            if (textBoxSetting.FontSize == 1.3M && textBoxSetting.FontWidth == FontWidth.One)
            {
                result.Add(RalsalorValidationInfo.UnsupportedFont);
            }

            return result;
        }
    }
}
