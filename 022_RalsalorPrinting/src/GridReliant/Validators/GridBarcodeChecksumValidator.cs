/*
 * Flags a marker when the content of any visible barcode fails the checksum check for its barcode
 * type. Validate scans barcode components in order and stops at the first one that fails. The
 * result therefore holds at most one InvalidBarcodeChecksum entry, however many barcodes fail.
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
    public class GridBarcodeChecksumValidator : GridValidatorBase
    {
        /// <summary>
        /// Barcode type descriptors. Each code type a marker uses must match exactly one entry, or
        /// Single throws.
        /// </summary>
        private readonly IBarcodeInfo[] _barcodesInfo;

        public GridBarcodeChecksumValidator(IBarcodeInfo[] barcodesInfo)
        {
            _barcodesInfo = barcodesInfo;
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            List<IValidationInfo> result = new List<IValidationInfo>();

            if (markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>().FirstOrDefault(InvalidChecksum) != null)
            {
                result.Add(GridValidationInfo.InvalidBarcodeChecksum);
            }

            return result;
        }

        private bool InvalidChecksum(IBarcodeViewModel vm)
        {
            var barcodeSettings = (IBarcodeSettings)vm.Settings;
            var barcodeInfo = _barcodesInfo.Single(x => x.BarcodeType == barcodeSettings.CodeType);
            var content = vm.Model.JoinedValue;
            // Hidden barcodes always pass here, yet their settings are still cast and looked up
            // above.
            return (!vm.IsHidden && !barcodeInfo.CheckChecksum(content, barcodeSettings));
        }
    }
}
