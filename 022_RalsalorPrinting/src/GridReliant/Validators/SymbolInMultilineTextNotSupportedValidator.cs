/*
 * Reports one grid validation error when any visible text box spans several lines and holds a
 * character that SymbolHelper.IsElectricSymbol accepts; otherwise the returned list is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class SymbolInMultilineTextNotSupportedValidator : GridValidatorBase
    {
        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            List<IValidationInfo> errors = new List<IValidationInfo>();
            ITextBoxComponentViewModel boxComponent = markerViewModel.ComponentsViewModel
                .OfType<ITextBoxComponentViewModel>()
                .Where(x => {
                    // A null JoinedValue becomes an empty array and an empty string, so such a box
                    // never matches.
                    char[] chars = x.Model.JoinedValue?.ToCharArray() ?? System.Array.Empty<char>();
                    string text = x.Model.JoinedValue ?? string.Empty;
                    // Environment.NewLine depends on the platform ("\r\n" on Windows), so there
                    // text broken only by "\n" does not count as multiline.
                    return !x.IsHidden && text.Contains(System.Environment.NewLine) && chars.Any(SymbolHelper.IsElectricSymbol);
                })
                .FirstOrDefault();
            if (boxComponent != null)
            {
                errors.Add(GridValidationInfo.SymbolInMultilineTextNotSupported);
            }
            return errors;
        }
    }

}
