/*
 * Reports one SymbolUnderlineNotSupported error when any visible text box with underline switched
 * on contains a character that SymbolHelper.IsElectricSymbol accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;
using Underline = Norbeza.Core.Components.Enums.Underline;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class SymbolUnderlineNotSupportedValidator : GridValidatorBase
    {
        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var validationInfos = new List<IValidationInfo>();
            if (markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().FirstOrDefault(ContainsSymbolUnderlined) != null)
            {
                validationInfos.Add(GridValidationInfo.SymbolUnderlineNotSupported);
            }

            return validationInfos;
        }

        private static bool ContainsSymbolUnderlined(ITextBoxComponentViewModel textBoxComponentViewModel)
        {
            var settings = textBoxComponentViewModel.Settings as ITextBoxSettings;
            // The direct cast runs before the visibility checks, so Model must be an
            // ITextModelBase for every text box. A null JoinedValue becomes an empty array, for
            // which Any is false.
            var characters = ((ITextModelBase)textBoxComponentViewModel.Model).JoinedValue?.ToCharArray() ?? Array.Empty<char>();
            
            // The cheap flag checks come first, so hidden boxes, boxes without underline and boxes
            // whose settings are not ITextBoxSettings skip the character scan.
            return !textBoxComponentViewModel.IsHidden
                && settings != null
                && settings.Underline == Underline.On
                && characters.Any(SymbolHelper.IsElectricSymbol);
        }

    }
}
