/*
 * Carries the shared pre-refresh flow for image-based 2D barcodes, with subclasses naming the code
 * types it accepts. PreRefresh validates and encodes the content, clones the settings, and sizes
 * the component in its grid cell. It then sets the rotation and edit area, optionally copies the
 * resulting size into the clone, flags an oversize, and renders the image through the data
 * builder. Every settings read after the clone goes through the clone, so auto-size values are
 * written to it rather than to viewModel.Settings. Any failing check turns BarcodeColor red, and
 * nothing later resets it.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Services;
using Ralsalor.Common.Models;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Validators;
using BarcodeType = Norbeza.Core.Components.Enums.BarcodeType;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices {
    public abstract class Barcode2DComponentPreRefreshServiceBase : BarcodeComponentPreRefreshServiceBase, IComponentPreRefreshService {
        /// <summary>
        /// Colour name the data builder maps to its red brush; used for invalid content, an
        /// oversize, and text too long to encode.
        /// </summary>
        private const string _redColorString = "Red";

        private readonly IBarcodeSizeCalculatorFacade _barcodeSizeCalculatorFacade;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;
        private readonly IEnumerable<IBarcodeComponentAutoSizeCalculator> _barcodeComponentAutoSizeCalculators;
        private readonly IBarcodeContentService _barcodeContentService;
        private readonly IBarcodeDataBuilder _barcodeDataBuilder;

        protected Barcode2DComponentPreRefreshServiceBase(IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade,
            ICellDimensionBuilder cellDimensionBuilder,
            IEnumerable<IBarcodeComponentAutoSizeCalculator> barcodeComponentAutoSizeCalculators,
            IBarcodeContentService barcodeContentService,
            IBarcodeDataBuilder barcodeDataBuilder) : base(barcodeSizeCalculatorFacade) {
            _barcodeSizeCalculatorFacade = barcodeSizeCalculatorFacade;
            _cellDimensionBuilder = cellDimensionBuilder;
            _barcodeComponentAutoSizeCalculators = barcodeComponentAutoSizeCalculators;
            _barcodeContentService = barcodeContentService;
            _barcodeDataBuilder = barcodeDataBuilder;
        }

        /// <summary>
        /// Supplied by each subclass; IsSupported matches the settings' CodeType against it on
        /// every call.
        /// </summary>
        protected abstract BarcodeType[] SupportedBarcodeTypes { get; }

        /// <summary>
        /// Returns false for any view model that is not an image barcode view model, or whose
        /// settings are not barcode settings.
        /// </summary>
        public bool IsSupported(IComponentViewModel viewModel) {
            return viewModel is IBarcodeImageViewModel && viewModel.Settings is IBarcodeSettings barcodeSettings && SupportedBarcodeTypes.Contains(barcodeSettings.CodeType);
        }

        public void PreRefresh(IComponentViewModel viewModel) {
            // Both casts throw if the view model is of another kind, so callers must check
            // IsSupported first.
            IBarcodeViewModel barcodeViewModel = (IBarcodeViewModel)viewModel;
            IBarcodeSettings barcodeSettings = (IBarcodeSettings)viewModel.Settings;

            var (contentValidation, encodedTextModel) = _barcodeContentService.GetContentFor(barcodeViewModel, barcodeSettings);
            barcodeViewModel.BarcodeColor = contentValidation.Success ? barcodeViewModel.ForegroundColor : _redColorString;
            barcodeViewModel.EncodedTextModel = encodedTextModel;

            // The clone is taken before sizing, so the dimension, orientation and rendering steps
            // all read the clone.
            IBarcodeSettings localBarcodeSettings = (IBarcodeSettings)barcodeSettings.Clone();
            // Unlike the 1D image service, a stored width of zero is not replaced by a computed
            // one here.
            int barcodeWidth = localBarcodeSettings.BarcodeWidth;

            var areaDimension = barcodeViewModel.MarkerViewModel
                .CellsMatrix[localBarcodeSettings.Area][localBarcodeSettings.Row][localBarcodeSettings.Col];

            var components = barcodeViewModel.MarkerViewModel.GetComponentsSettings()
                .OfType<IGridComponentSettings>()
                .ToList();

            var newDimension = _cellDimensionBuilder
                .CreateFor(areaDimension, localBarcodeSettings, components);

            InitCellDimension(barcodeViewModel, newDimension, localBarcodeSettings, barcodeWidth, localBarcodeSettings.BarcodeHeight);

            var rotatedBackSide = barcodeViewModel.MarkerViewModel.RotatedBackSide;
            var newOrientation = _barcodeSizeCalculatorFacade.CalculateOrientation(
                localBarcodeSettings.Orientation,
                rotatedBackSide && localBarcodeSettings.Area == MarkerArea.Back);
            barcodeViewModel.RotateAngle = OrientationHelper.OrientationToRotateAngle(newOrientation);

            UpdateComponentEditArea(barcodeViewModel, newOrientation, newDimension);

            // With auto-size on, the clone takes the view model's Width and Height as they stand
            // after the cell-dimension and edit-area calls above, and that width is what BuildFor
            // receives.
            if(localBarcodeSettings.AutoSize) {
                localBarcodeSettings.BarcodeWidth = barcodeViewModel.Width;
                localBarcodeSettings.BarcodeHeight = barcodeViewModel.Height;
            }

            var imageViewModel = (IBarcodeImageViewModel)viewModel;
            // The size check runs on the same view model instance through its image interface,
            // against the adjusted cell.
            var invalidSize = IsExceedingHeight(imageViewModel, newDimension) || IsExceedingWidth(imageViewModel, newDimension);

            if( invalidSize ) {
                imageViewModel.BarcodeColor = _redColorString;
            }

            var barcodeInfo = _barcodeContentService.GetBarcodeInfoFor(localBarcodeSettings);
            var (tooLong, result) = _barcodeDataBuilder.BuildFor(imageViewModel, localBarcodeSettings, localBarcodeSettings.BarcodeWidth, invalidSize, barcodeInfo.DefaultValue);
            if(tooLong) {
                // NoReportHistory is set only for the swap to the default text and cleared right
                // after.
                imageViewModel.NoReportHistory = true;
                imageViewModel.EncodedTextModel = new TextViewModel(barcodeInfo.DefaultValue);
                imageViewModel.NoReportHistory = false;
                
                imageViewModel.BarcodeColor = _redColorString;
                imageViewModel.ValidationInfos.Add(GridValidationInfo.TextTooLongToBeEncoded);
            }
            
            imageViewModel.ImageByteArray = result;
        }

        /// <summary>
        /// Uses the first calculator that supports these settings and throws if none does.
        /// contentWidth and contentHeight are not used, and an empty string is passed as the
        /// content.
        /// </summary>
        protected override IBarcodeSize RecalculateSize(IBarcodeSettings barcodeSettings, ICellDimension cellDimension,
            int contentWidth, int contentHeight) {
            return _barcodeComponentAutoSizeCalculators
                .First(x => x.IsSupported(barcodeSettings))
                .RecalculateSize(barcodeSettings, cellDimension, string.Empty);
        }
    }
}
