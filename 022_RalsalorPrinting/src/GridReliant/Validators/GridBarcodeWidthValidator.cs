/*
 * Checks that no visible barcode is wider than the padded space of its grid cell. When exactly one
 * injected size calculator supports the settings and those settings are one-dimensional, the width
 * is recomputed from the module size and the encoded text. Otherwise the view model's Width is
 * used. Validate returns one BarcodeWidthTooBig entry at the first oversized barcode.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;
using IBarcode1DSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcode1DSettings;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

namespace Ralsalor.Printing.GridReliant.Validators
{
    public class GridBarcodeWidthValidator : GridSizeValidatorBase
    {
        private readonly IBarcodeSizeCalculator[] _barcodeSizeCalculators;

        public GridBarcodeWidthValidator(IBarcodeSizeCalculator[] barcodeSizeCalculators, IResolution resolution) : base(resolution)
        {
            _barcodeSizeCalculators = barcodeSizeCalculators;
        }

        public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            if (markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>().FirstOrDefault(vm => BarcodeWidthTooBig(vm, markerViewModel)) != null)
            {
                result.Add(GridValidationInfo.BarcodeWidthTooBig);
            }

            return result;
        }

        private bool BarcodeWidthTooBig(IBarcodeViewModel vm, IMarkerViewModel mvm)
        {
            // Returning here, before the cell lookup below, means hidden barcodes need no valid
            // cell indexes.
            if (vm.IsHidden)
            {
                return false;
            }

            var barcodeWidth = vm.Width;
            var settings = (IBarcodeSettings)vm.Settings;

            // SingleOrDefault gives null when no calculator supports the settings, which keeps
            // vm.Width. It throws when two or more calculators do.
            var calculator = _barcodeSizeCalculators.SingleOrDefault(
                x => x.IsSupported(settings));
            if (calculator != null)
            {
                if (settings is IBarcode1DSettings settings1D)
                {
                    var moduleSize = settings1D.ModuleSize;
                    // A module size of 0 or the AutoSize flag hands sizing to the calculator. The
                    // calculator derives a module size from the encoded text before the width is
                    // computed.
                    if (moduleSize == 0 || settings1D.AutoSize)
                    {
                        moduleSize = calculator.CalculateModuleSize(settings1D, vm.EncodedText);
                    }
                    barcodeWidth = calculator.CalculateWidth(moduleSize, settings1D.DoNotRenderChecksum, vm.EncodedText);
                }
            }

            var cellDimension = mvm.CellsMatrix[settings.Area][settings.Row][settings.Col];

            if (vm.RotateAngle % 180 != 0)
            {
                return (barcodeWidth > CalculateAvailableHeight(cellDimension, settings));
            }
            return (barcodeWidth > CalculateAvailableWidth(cellDimension, settings));
        }
    }
}
