/*
 * Warns when the frame's top margin is below the media's minimal vertical margin. CanBeUsed must
 * run first for the current media: on success it copies that minimum into warningThresholdMargin,
 * which Validate reads.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class MinVerticalMarginValidator : GridValidatorBase
    {

        /// <summary>
        /// Stays 10 until CanBeUsed succeeds, and a false result leaves any earlier threshold in
        /// place.
        /// </summary>
        decimal warningThresholdMargin = 10.0m; 

        public override bool CanBeUsed(int printerId, IMedia media)
        {
            bool result = base.CanBeUsed(printerId, media) && media.MediaDimension.MinimalVerticalMargin > 0;
            if (result)
            {
                warningThresholdMargin = media.MediaDimension.MinimalVerticalMargin;
            }
            return result;
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var validationInfos = new List<IValidationInfo>();

            // Single throws InvalidOperationException unless exactly one frame component exists.
            var frameComponent = markerViewModel.ComponentsViewModel.OfType<IFrameComponentViewModel>().Single();
            var marginTopInMm = ((IFrameSettings)frameComponent.Settings)?.MarginTopInMm;

            // A null margin is skipped. Example: a top margin of 6 mm with a threshold of 8 warns
            // and reports 8, the threshold rather than 6.
            if (marginTopInMm < warningThresholdMargin && marginTopInMm != null)
                validationInfos.Add(GridValidationInfo.MinVerticalMargin(markerViewModel.Media.Code, warningThresholdMargin));

            return validationInfos;
        }
    }
}
