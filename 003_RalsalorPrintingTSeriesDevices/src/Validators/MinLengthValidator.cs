/*
 * Adds UnsupportedWidth when the first frame settings have a width above 0 and below 8, and
 * returns an empty list otherwise. It applies only to media that the base classes accept and whose
 * code neither starts with WL nor contains AMBI.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class MinLengthValidator : RalsalorPpValidatorBase, IMarkerValidator
    {
        public const string ValidatorKey = nameof(MinLengthValidator);

        /// <summary>
        /// The pattern has no anchors, so AMBI anywhere in the media code matches, as in XAMBI2.
        /// </summary>
        private readonly Regex _ambigramRegex = new Regex(@"AMBI");

        public override bool CanBeUsed(int printerId, IMedia media)
        {
            // The WL test repeats the check already made in RalsalorPpValidatorBase.CanBeUsed.
            return base.CanBeUsed(printerId, media) && media.Code.StartsWith(@"WL") == false &&
                   _ambigramRegex.IsMatch(media.Code) == false;
        }

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            var frameSetting = markerViewModel.GetComponentsSettings().OfType<IFrameSettings>().FirstOrDefault();

            if (frameSetting == null)
            {
                return result;
            }

            // Zero passes: widths 0 and 8 produce nothing, while 5 produces UnsupportedWidth.
            if (frameSetting.Width > 0 && frameSetting.Width < 8)
            {
                result.Add(RalsalorValidationInfo.UnsupportedWidth);
            }

            return result;
        }
    }
}
