/*
 * Checks that the left margin of the marker's frame is not below the minimal margin of the media.
 * CanBeUsed must run first: it enables the validator only for media with a positive minimal margin
 * and stores that value for Validate. Without that call, the field keeps its starting value of 10.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    /// <summary>
    /// Grid Frame margin validator
    /// </summary>
    public class MinMarginValidator : GridValidatorBase
    {
        private decimal _minMargin = 10;

        public override bool CanBeUsed(int printerId, IMedia media)
        {
            bool canBeUsed = base.CanBeUsed(printerId, media) && media.MediaDimension.MinimalMargin > decimal.Zero;
            if (canBeUsed)
            {
                // save minimal margin value for excepiton context
                _minMargin = media.MediaDimension.MinimalMargin;
            }

            return canBeUsed;
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            List<IValidationInfo> result = new List<IValidationInfo>();
            // Single throws unless the marker has exactly one frame component. Settings that are
            // not IFrameSettings give a null margin.
            decimal? marginLeftInMm = ((IFrameComponentViewModel)markerViewModel.ComponentsViewModel.OfType<IFrameComponentViewModel>().Single()).Settings is IFrameSettings frameSettings
                ? frameSettings.MarginLeftInMm
                : (decimal?)null;

            // A null margin makes this lifted comparison false, so no entry is added. Example: a
            // minimal margin of 5 and a left margin of 3 give 3 < 5, so one MinMargin entry with
            // the media code and 5 is returned.
            if(marginLeftInMm < _minMargin)
            {
                result.Add(GridValidationInfo.MinMargin(markerViewModel.Media.Code, _minMargin));
            }

            return result;
        }
    }
}
