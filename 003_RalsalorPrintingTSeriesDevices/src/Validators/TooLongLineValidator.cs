/*
 * Flags horizontal text boxes that are too tall for a T-series marker. One
 * TooLongLineForVerticalHorizontal error is added for each offending text box, and the list is
 * empty when none qualify.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Orientation = Norbeza.Core.Components.Enums.Orientation;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public class TooLongLineValidator : RalsalorValidatorBase, IMarkerValidator
    {
        public const string ValidatorKey = nameof(TooLongLineValidator);

        /// <summary>
        /// Strict upper bound on a horizontal text box's Height: 72 passes, 73 is reported.
        /// </summary>
        private const int HorizontalTextLimit = 72;

        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();
            foreach (ITextBoxComponentViewModel viewModel in markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().ToList())
            {
                // Text boxes whose settings are not ITextBoxSettings, or that are not horizontal,
                // are never checked.
                if (viewModel.Settings is ITextBoxSettings itbs && itbs.Orientation == Orientation.Horizontal && viewModel.Height > HorizontalTextLimit)
                {
                    result.Add(RalsalorValidationInfo.TooLongLineForVerticalHorizontal);
                }
            }
            return result;
        }
    }
}
