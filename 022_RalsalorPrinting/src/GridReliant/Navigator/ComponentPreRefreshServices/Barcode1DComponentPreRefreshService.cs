/*
 * Prepares a 1D barcode component for display before it is refreshed: it validates and encodes the
 * content, sizes the component within its grid cell, sets its rotation and renders the barcode
 * image into the view model. IsSupported is the gate, and PreRefresh relies on it having passed,
 * since it casts the view model and settings without checks. PreRefresh runs content validation
 * first, then cell sizing and orientation through the base class helpers, then optional
 * auto-sizing on a cloned settings object, and finally hands the result to the data builder.
 * BarcodeColor turns red on any of three failures: invalid content, a size beyond the cell, or
 * text too long to encode. No later step in the same call turns it back.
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
using IBarcode1DSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcode1DSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices {
    public class Barcode1DComponentPreRefreshService : BarcodeComponentPreRefreshServiceBase, IComponentPreRefreshService {
        /// <summary>
        /// Colour name written into BarcodeColor to flag a problem; BarcodeDataBuilder maps this
        /// exact string to its red brush.
        /// </summary>
        private const string _redColorString = "Red";

        private readonly IBarcodeSizeCalculatorFacade _barcodeSizeCalculatorFacade;
        private readonly ICellDimensionBuilder _cellDimensionBuilder;
        private readonly IEnumerable<IBarcodeComponentAutoSizeCalculator> _barcodeComponentAutoSizeCalculators;
        private readonly IBarcodeContentService _barcodeContentService;
        private readonly IBarcodeDataBuilder _barcodeDataBuilder;
        /// <summary>
        /// Set to the static default list in the constructor; IsSupported matches the settings'
        /// CodeType against it.
        /// </summary>
        private readonly BarcodeType[] _supportedBarcodeTypes;

        /// <summary>
        /// The 1D types drawn as images by the common barcode renderers.
        /// </summary>
        private static readonly BarcodeType[] _defaultSupportedBarcodeTypes = new BarcodeType[] {
            BarcodeType.Code128,
            BarcodeType.Code128A,
            BarcodeType.Code128B,
            BarcodeType.Code128C,
            BarcodeType.Gs1Code128,
            BarcodeType.Code39,
            BarcodeType.Code39Extended,
            BarcodeType.Code93,
            BarcodeType.Code93Extended,
            BarcodeType.Code25Interleaved,
            BarcodeType.CodeMsi,
            BarcodeType.Codebar,
            BarcodeType.Ean13,
            BarcodeType.Ean8,
            BarcodeType.CodeUpca,
            BarcodeType.CodeUpce
        };

        public Barcode1DComponentPreRefreshService(IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade,
            ICellDimensionBuilder cellDimensionBuilder,
            IEnumerable<IBarcodeComponentAutoSizeCalculator> barcodeComponentAutoSizeCalculators,
            IBarcodeContentService barcodeContentService,
            IBarcodeDataBuilder barcodeDataBuilder) : base(barcodeSizeCalculatorFacade) {
            _barcodeSizeCalculatorFacade = barcodeSizeCalculatorFacade;
            _cellDimensionBuilder = cellDimensionBuilder;
            _barcodeComponentAutoSizeCalculators = barcodeComponentAutoSizeCalculators;
            _barcodeContentService = barcodeContentService;
            _barcodeDataBuilder = barcodeDataBuilder;
            _supportedBarcodeTypes = _defaultSupportedBarcodeTypes;
        }

        /// <summary>
        /// Accepts only image-based barcode view models whose settings carry one of the listed code
        /// types; any other view model or settings type returns false.
        /// </summary>
        public bool IsSupported(IComponentViewModel viewModel) {
            if(viewModel is IBarcodeImageViewModel && viewModel.Settings is IBarcodeSettings barcodeSettings)
                return _supportedBarcodeTypes.Contains(barcodeSettings.CodeType);

            return false;
        }

        public void PreRefresh(IComponentViewModel viewModel) {
            IBarcodeViewModel barcodeViewModel = (IBarcodeViewModel)viewModel;
            IBarcodeSettings barcodeSettings = (IBarcodeSettings)viewModel.Settings;

            // Content validation only picks the starting colour; a failed validation does not stop
            // the sizing and rendering below.
            var (contentValidation, encodedTextModel) = _barcodeContentService.GetContentFor(barcodeViewModel, barcodeSettings);
            barcodeViewModel.BarcodeColor = contentValidation.Success ? barcodeViewModel.ForegroundColor : _redColorString;
            barcodeViewModel.EncodedTextModel = encodedTextModel;

            int barcodeWidth = barcodeSettings.BarcodeWidth;

            // A stored width of zero is replaced by one computed from the settings and the encoded
            // text; any other value is used as stored.
            if(barcodeWidth == 0) {
                barcodeWidth = _barcodeSizeCalculatorFacade.CalculateWidth(barcodeSettings, barcodeViewModel.EncodedText);
            }

            // The raw cell is looked up by area, then row, then column, and is adjusted below
            // against the other grid components.
            ICellDimension areaDimension = barcodeViewModel.MarkerViewModel
                .CellsMatrix[barcodeSettings.Area][barcodeSettings.Row][barcodeSettings.Col];

            // The settings of every grid component on the marker are collected and passed to the
            // dimension builder along with this component's own settings.
            var components = barcodeViewModel.MarkerViewModel.GetComponentsSettings()
                .OfType<IGridComponentSettings>().ToList();

            var newDimension = _cellDimensionBuilder
                .CreateFor(areaDimension, barcodeSettings, components);

            InitCellDimension(barcodeViewModel, newDimension, barcodeSettings, barcodeWidth, barcodeSettings.BarcodeHeight);

            // The back-side flag is true only when the marker's back is rotated and this component
            // sits on the back area.
            var rotatedBackSide = barcodeViewModel.MarkerViewModel.RotatedBackSide;
            var newOrientation = _barcodeSizeCalculatorFacade.CalculateOrientation(
                barcodeSettings.Orientation,
                rotatedBackSide && barcodeSettings.Area == MarkerArea.Back);
            barcodeViewModel.RotateAngle = OrientationHelper.OrientationToRotateAngle(newOrientation);

            var imageViewModel = (IBarcodeImageViewModel)viewModel;
            // Auto-size changes below are written to the object returned by Clone, not to
            // barcodeSettings, and that object is the one passed to rendering.
            var localBarcodeSettings = (IBarcodeSettings)barcodeSettings.Clone();

            // Auto-size applies only to settings implementing IBarcode1DSettings. For a horizontal
            // code the module size is fitted to the cell width and the bar height takes the cell
            // height; otherwise the two are swapped. For example, a 300 by 80 cell gives a module
            // size computed from 300 and a height of 80 when horizontal, or a module size from 80
            // and a height of 300 when vertical. The width is then recomputed from the new module
            // size and replaces barcodeWidth for rendering.
            if(localBarcodeSettings is IBarcode1DSettings barcode1DSettings && localBarcodeSettings.AutoSize) {
                var horizontal = IsHorizontal(barcode1DSettings);
                var moduleSizeBasableDimension = horizontal ? newDimension.Width : newDimension.Height;
                var newModuleSize = _barcodeSizeCalculatorFacade.CalculateModuleSize(barcode1DSettings, moduleSizeBasableDimension, barcodeViewModel.EncodedText);

                barcode1DSettings.ModuleSize = newModuleSize;
                barcode1DSettings.BarcodeHeight = horizontal ? newDimension.Height : newDimension.Width;

                barcodeWidth = _barcodeSizeCalculatorFacade.CalculateWidth(barcode1DSettings, barcodeViewModel.EncodedText);

                // This second InitCellDimension call sizes the component again with the fitted
                // values; the first call used the stored ones.
                InitCellDimension(imageViewModel, newDimension, barcode1DSettings, barcodeWidth, barcode1DSettings.BarcodeHeight);
            }

            UpdateComponentEditArea(barcodeViewModel, newOrientation, newDimension);

            // The check runs after any auto-size step and compares against the adjusted cell, not
            // the raw one.
            var invalidSize = IsExceedingHeight(imageViewModel, newDimension) || IsExceedingWidth(imageViewModel, newDimension);

            if( invalidSize ) {
                imageViewModel.BarcodeColor = _redColorString;
            }

            var barcodeInfo = _barcodeContentService.GetBarcodeInfoFor(localBarcodeSettings);
            // The builder draws with barcodeWidth, which is the stored, computed or auto-sized
            // width from the steps above. The settings' default value is passed in for use when
            // the text cannot be encoded.
            var (tooLong, result) = _barcodeDataBuilder.BuildFor(imageViewModel, localBarcodeSettings, barcodeWidth, invalidSize, barcodeInfo.DefaultValue);
            if(tooLong) {
                // NoReportHistory is raised only around the swap to the default text and lowered
                // right after it.
                imageViewModel.NoReportHistory = true;
                imageViewModel.EncodedTextModel = new TextViewModel(barcodeInfo.DefaultValue);
                imageViewModel.NoReportHistory = false;
                
                imageViewModel.BarcodeColor = _redColorString;
                // The text-too-long validation entry is added on top of the red colour; the image
                // still comes from the builder's result.
                imageViewModel.ValidationInfos.Add(GridValidationInfo.TextTooLongToBeEncoded);
            }
            
            imageViewModel.ImageByteArray = result;
        }

        /// <summary>
        /// Scales both content dimensions by one ratio from the only calculator that supports these
        /// settings; Single throws if none or more than one matches. The casts truncate, so 200 by
        /// 50 at a ratio of 0.33 gives 66 by 16. The third size value is always 0.
        /// </summary>
        protected override IBarcodeSize RecalculateSize(IBarcodeSettings barcodeSettings, ICellDimension cellDimension,
            int contentWidth, int contentHeight) {
            double ratio = _barcodeComponentAutoSizeCalculators.Single(x => x.IsSupported(barcodeSettings))
                .CalculateRatio(cellDimension, barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight, barcodeSettings.Orientation);

            return new BarcodeSize(
                (int)(contentWidth * ratio), 
                (int)(contentHeight * ratio),
                0);
        }
    }
}
