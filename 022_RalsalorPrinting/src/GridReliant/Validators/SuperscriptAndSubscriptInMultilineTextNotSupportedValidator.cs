/*
 * Reports one grid validation error when any visible text box spans several lines and its inline
 * content is not a single baseline-aligned run; otherwise it returns an empty list, and the
 * printer id is never read.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class SuperscriptAndSubscriptInMultilineTextNotSupportedValidator : GridValidatorBase
    {
        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            List<IValidationInfo> errors = new List<IValidationInfo>();
            ITextBoxComponentViewModel boxComponent = markerViewModel.ComponentsViewModel
                .OfType<ITextBoxComponentViewModel>()
                .Where(x =>
                {
                    string text = x.Model.JoinedValue ?? string.Empty;
                    // Short-circuiting keeps InlineContent[0] from being read when the count is 0;
                    // a multiline box with two runs is flagged even when both sit on the baseline.
                    return !x.IsHidden && text.Contains(System.Environment.NewLine) && (x.Model.InlineContent.Count != 1 || x.Model.InlineContent[0].BaselineAlignment != BaselineAlignment.Baseline);
                })
                .FirstOrDefault();
            if (boxComponent != null)
            {
                errors.Add(GridValidationInfo.SuperscriptOrSubscriptInMultilineTextNotSupported);
            }
            return errors;
        }
    }
}
