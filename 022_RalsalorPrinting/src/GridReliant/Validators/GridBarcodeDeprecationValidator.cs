/*
 * Reports one DeprecatedBarcodeType entry when at least one visible barcode uses a code type found
 * in DeprecatedBarcodeTypes, which comes from the base class. Hidden barcodes are ignored, and the
 * scan stops at the first match.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridBarcodeDeprecationValidator : GridValidatorBase
    {
        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            if (markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>().FirstOrDefault(Deprecated) != null)
            {
                result.Add(GridValidationInfo.DeprecatedBarcodeType);
            }

            return result;
        }

        private bool Deprecated(IBarcodeViewModel vm)
        {
            var barcodeSettings = (IBarcodeSettings)vm.Settings;
            // The cast expects IBarcodeSettings on every barcode view model; any other settings
            // type throws InvalidCastException.
            return (!vm.IsHidden && DeprecatedBarcodeTypes.Contains(barcodeSettings.CodeType));
        }
    }
}
