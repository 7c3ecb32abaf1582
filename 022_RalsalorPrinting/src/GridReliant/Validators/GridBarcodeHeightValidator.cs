/*
 * Checks that no visible barcode is taller than the padded inner space of its grid cell. The cell
 * comes from the marker's CellsMatrix, indexed by the barcode's area, row and column, and its
 * padded size comes from the base class helpers. Validate stops at the first oversized barcode and
 * returns one BarcodeHeightTooBig entry.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridBarcodeHeightValidator : GridSizeValidatorBase
    {
        public GridBarcodeHeightValidator(IResolution resolution) : base(resolution)
        {
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            if (markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>().FirstOrDefault(vm => BarcodeHeightTooBig(vm, markerViewModel)) != null)
            {
                result.Add(GridValidationInfo.BarcodeHeightTooBig);
            }

            return result;
        }

        private bool BarcodeHeightTooBig(IBarcodeViewModel vm, IMarkerViewModel mvm)
        {
            var barcodeHeight = vm.Height;
            var settings = vm.Settings as IBarcodeSettings;
            // This lookup runs before the hidden check, so even hidden barcodes need valid area,
            // row and column indexes.
            var cellDimension = mvm.CellsMatrix[settings.Area][settings.Row][settings.Col];

            // Any angle that is not a multiple of 180 swaps the axes. At 90 or 270 degrees a
            // barcode height of 60 is measured against the cell's available width; at 0 or 180 it
            // is measured against the available height.
            if (vm.RotateAngle % 180 != 0)
            {
                return (!vm.IsHidden && barcodeHeight > CalculateAvailableWidth(cellDimension, settings));
            }
            return (!vm.IsHidden && barcodeHeight > CalculateAvailableHeight(cellDimension, settings));
        }
    }
}
