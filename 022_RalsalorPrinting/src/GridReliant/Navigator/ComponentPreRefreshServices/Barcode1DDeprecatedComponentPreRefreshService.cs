/*
 * Handles the pre-refresh step for three older 1D code types that are not rendered into an image
 * here. PreRefresh validates and encodes the content, sizes the component within its grid cell and
 * sets its rotation, then stops. It produces no image bytes, runs no auto-size, and checks neither
 * size nor text length. Unlike the image-based 1D path, a stored width of zero is passed on
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Services;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using BarcodeType = Norbeza.Core.Components.Enums.BarcodeType;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices {
    public class Barcode1DDeprecatedComponentPreRefreshService : BarcodeComponentPreRefreshServiceBase, IComponentPreRefreshService {
        /// <summary>
        /// Written into BarcodeColor when content validation fails; nothing else in this class sets
        /// it.
        /// </summary>
        private const string _redColorString = "Red";

        private readonly IBarcodeSizeCalculatorFacade _barcodeSizeCalculatorFacade;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;
        private readonly IBarcodeContentService _barcodeContentService;
        private readonly BarcodeType[] _supportedBarcodeTypes;

        /// <summary>
        /// The older 1D types that only the Telerik barcode controls draw.
        /// </summary>
        private static readonly BarcodeType[] _defaultSupportedBarcodeTypes = new BarcodeType[] {
            BarcodeType.Code11,
            BarcodeType.Postnet,
            BarcodeType.Code25Standard
        };

        public Barcode1DDeprecatedComponentPreRefreshService(IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade,
            ICellDimensionBuilder cellDimensionBuilder,
            IBarcodeContentService barcodeContentService) : base(barcodeSizeCalculatorFacade) {
            _barcodeSizeCalculatorFacade = barcodeSizeCalculatorFacade;
            _cellDimensionBuilder = cellDimensionBuilder;
            _barcodeContentService = barcodeContentService;
            _supportedBarcodeTypes = _defaultSupportedBarcodeTypes;
        }

        /// <summary>
        /// Requires the 1D view model type rather than the image view model type that the
        /// image-based services check, plus one of the listed code types.
        /// </summary>
        public bool IsSupported(IComponentViewModel viewModel) {
            if(viewModel is IBarcode1DViewModel && viewModel.Settings is IBarcodeSettings barcodeSettings)
                return _supportedBarcodeTypes.Contains(barcodeSettings.CodeType);

            return false;
        }

        public void PreRefresh(IComponentViewModel viewModel) {
            // The cast throws if the view model is not an IBarcodeViewModel. The settings check
            // below instead returns quietly and leaves the view model untouched.
            var barcodeViewModel = (IBarcodeViewModel)viewModel;

            if(!(barcodeViewModel.Settings is IBarcodeSettings barcodeSettings))
                return;

            var (contentValidation, encodedTextModel) = _barcodeContentService.GetContentFor(barcodeViewModel, barcodeSettings);
            barcodeViewModel.BarcodeColor = contentValidation.Success ? barcodeViewModel.ForegroundColor : _redColorString;
            barcodeViewModel.EncodedTextModel = encodedTextModel;

            // Used exactly as stored, including zero.
            int barcodeWidth = barcodeSettings.BarcodeWidth;

            // The cell is read from the matrix by the settings' area, row and column.
            ICellDimension areaDimension = barcodeViewModel.MarkerViewModel
                .CellsMatrix[barcodeSettings.Area][barcodeSettings.Row][barcodeSettings.Col];

            List<IGridComponentSettings> components = barcodeViewModel.MarkerViewModel.GetComponentsSettings()
                .OfType<IGridComponentSettings>().ToList();

            ICellDimension newDimension = _cellDimensionBuilder
                .CreateFor(areaDimension, barcodeSettings, components);

            // Sizing uses the adjusted newDimension, while the edit area below is based on
            // areaDimension, the cell as read from the matrix.
            InitCellDimension(barcodeViewModel, newDimension, barcodeSettings, barcodeWidth, barcodeSettings.BarcodeHeight);

            var rotatedBackSide = barcodeViewModel.MarkerViewModel.RotatedBackSide;
            // The back-side flag is true only for a component on the back area of a marker whose
            // back is rotated.
            var newOrientation = _barcodeSizeCalculatorFacade.CalculateOrientation(
                barcodeSettings.Orientation,
                rotatedBackSide && barcodeSettings.Area == MarkerArea.Back);
            barcodeViewModel.RotateAngle = OrientationHelper.OrientationToRotateAngle(newOrientation);

            UpdateComponentEditArea(barcodeViewModel, newOrientation, areaDimension);
        }

        /// <summary>
        /// Throws on every call, so this service provides no recalculated size.
        /// </summary>
        protected override IBarcodeSize RecalculateSize(IBarcodeSettings barcodeSettings, ICellDimension cellDimension, int contentWidth, int contentHeight) {
            throw new NotSupportedException();
        }
    }
}
