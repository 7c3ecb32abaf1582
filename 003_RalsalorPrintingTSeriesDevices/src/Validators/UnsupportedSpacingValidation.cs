/*
 * Warns about horizontal text boxes whose spacing is anything but Normal, adding one
 * UnsupportedSpacingForVerticalHorizontal warning for each such text box. Other orientations, and
 * text boxes without ITextBoxSettings, are never reported.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.Generic;
using System.Linq;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Orientation = Norbeza.Core.Components.Enums.Orientation;
using Spacing = Norbeza.Core.Components.Enums.Spacing;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class UnsupportedSpacingValidation : RalsalorValidatorBase, IMarkerValidator
    {
        public const string ValidatorKey = nameof(UnsupportedSpacingValidation);

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            foreach (ITextBoxComponentViewModel viewModel in markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().ToList())
            {
                if (viewModel.Settings is ITextBoxSettings itbs && itbs.Orientation == Orientation.Horizontal)
                {
                    // Every Spacing value except Normal is reported, so any Spacing value added
                    // later would be reported as well.
                    if (itbs.Spacing != Spacing.Normal)
                    {
                        result.Add(RalsalorValidationInfo.UnsupportedSpacingForVerticalHorizontal);
                    }
                }
            }
            // Empty when no text box is reported, so callers get an empty list rather than null.
            return result;
        }
    }
}
