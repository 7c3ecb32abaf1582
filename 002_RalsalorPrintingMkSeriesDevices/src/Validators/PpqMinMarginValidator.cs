/*
 * Warns when a marker on media with type code PPQ has a left frame margin below 10 mm. The
 * validator applies only when the base class also accepts the printer and media.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
    public class PpqMinMarginValidator : MkValidatorBase
    {
        private const int RequiredMargin = 10;
        public override bool CanBeUsed(int printerId, IMedia media)
            => base.CanBeUsed(printerId, media) && media.MediaDimension.MediaType.Code == "PPQ";
        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var requiredMargin = RequiredMargin;
            var ret = new List<IValidationInfo>();
            // Single throws unless exactly one frame component exists. If its settings are not
            // IFrameSettings, frameSettings is null, the lifted comparison is false and no warning
            // is added. For example, a left margin of 8 mm adds PpqMinMargin while 10 mm does not;
            // only the left margin is checked.
            var frameSettings = ((IComponentViewModel)markerViewModel.ComponentsViewModel.OfType<IFrameComponentViewModel>().Single()).Settings as IFrameSettings;
            if(frameSettings?.MarginLeftInMm < requiredMargin)
                ret.Add(MkValidationInfo.PpqMinMargin);
            return ret;
        }
    }
}
