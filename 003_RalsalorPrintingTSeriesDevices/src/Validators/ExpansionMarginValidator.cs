/*
 * Reports UnsupportedMargin when the marker's first frame settings use MarginMode.Expansion.
 * Otherwise it returns an empty list, including when there are no frame settings. The printer id
 * is not read; applicability comes from the inherited CanBeUsed, which rejects media codes
 * starting with WL.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using System.Collections.Generic;
using System.Linq;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using MarginMode = Norbeza.Core.Components.Enums.MarginMode;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class ExpansionMarginValidator : RalsalorPpValidatorBase, IMarkerValidator
    {
        public const string ValidatorKey = nameof(ExpansionMarginValidator);

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            // Only the first IFrameSettings is examined; any later ones are ignored.
            var frameSetting = markerViewModel.GetComponentsSettings().OfType<IFrameSettings>().FirstOrDefault();

            if (frameSetting == null)
            {
                return result;
            }
            if (frameSetting.MarginMode == MarginMode.Expansion)
            {
                result.Add(RalsalorValidationInfo.UnsupportedMargin);
            }

            return result;
        }
    }
}
