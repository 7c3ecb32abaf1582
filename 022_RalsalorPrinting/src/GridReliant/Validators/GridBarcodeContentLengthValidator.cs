/*
 * Flags a marker when any visible barcode's joined content has a character count that its barcode
 * type does not accept. Components are scanned in order and the search stops at the first failure.
 * The result holds zero or one UnsupportedBarcodeCharacterCount entry.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridBarcodeContentLengthValidator : GridValidatorBase
    {
        private readonly IBarcodeInfo[] _barcodesInfo;

        public GridBarcodeContentLengthValidator(IBarcodeInfo[] barcodesInfo)
        {
            _barcodesInfo = barcodesInfo;
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            List<IValidationInfo> result = new List<IValidationInfo>();

            if (markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>().FirstOrDefault(UnsupportedCharacterCount) != null)
            {
                result.Add(GridValidationInfo.UnsupportedBarcodeCharacterCount);
            }

            return result;
        }

        private bool UnsupportedCharacterCount(IBarcodeViewModel vm)
        {
            var barcodeSettings = (IBarcodeSettings)vm.Settings;
            // Single throws when no descriptor, or more than one, has this code type. The injected
            // array must cover each code type a marker can use exactly once.
            var barcodeInfo = _barcodesInfo.Single(x => x.BarcodeType == barcodeSettings.CodeType);
            var content = vm.Model.JoinedValue;
            // Only length is checked, so the descriptor gets the content without the settings.
            return (!vm.IsHidden && !barcodeInfo.CheckLength(content));
        }
    }
}
