/*
 * Prepares a barcode grid component for display before a refresh. It reads the value from the
 * first data source reader that accepts the settings and checks it against the matching barcode
 * info. It then sets colour, text, size, position, rotation and edit-area geometry on the view
 * model. When the view model also carries image data and a renderer accepts the settings, it draws
 * the barcode onto a new bitmap and stores the converted image. Invalid values and render failures
 * turn the barcode red and swap in the type's default value, while an oversize barcode only turns
 * red.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Common.Services;
using Ralsalor.Core.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.GridReliant.Validators;
using System;
using System.Drawing;
using System.Linq;
using ZXing;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public class BarcodeComponentPreRefreshService : ComponentPreRefreshService, IComponentPreRefreshService
    {
        /// <summary>
        /// Colour key set on the view model for invalid or oversize barcodes; the base class brush
        /// cache maps this same key to the red brush.
        /// </summary>
        private const string RedBarcode = "Red";

        private readonly IImageSizeCalculator _imageSizeCalculator; 
        private readonly IImageConverter _imageConverter;
        private readonly IBarcodeInfo[] _barcodesInfo;
        private readonly IBarcodeRenderer[] _barcodeRenderers;
        private readonly IComponentDataSourceReader[] _componentDataSourceReaders;
        private readonly IGraphicsFactory<Bitmap> _graphicsFactory;
        private readonly IBarcodeSizeCalculatorFacade _barcodeSizeCalculatorFacade;

        /// <summary>
        /// Runs the value, length and checksum checks in that order and stops at the first failure,
        /// so later checks only see values that passed the earlier ones.
        /// </summary>
        private static bool IsBarcodeCorrect(IBarcodeInfo codeInfo, IBarcodeSettings barcodeSettings, string value)
        {
            return codeInfo.CheckValue(value, barcodeSettings)
                   && codeInfo.CheckLength(value)
                   && codeInfo.CheckChecksum(value, barcodeSettings);
        }

        public BarcodeComponentPreRefreshService(IImageSizeCalculator imageSizeCalculator, IImageConverter imageConverter, IBarcodeInfo[] barcodesInfo, IBarcodeRenderer[] barcodeRenderers, IComponentDataSourceReader[] componentDataSourceReaders, IGraphicsFactory<Bitmap> graphicsFactory, IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade)
        {
            _imageSizeCalculator = imageSizeCalculator;
            _imageConverter = imageConverter;
            _barcodesInfo = barcodesInfo;
            _barcodeRenderers = barcodeRenderers;
            _componentDataSourceReaders = componentDataSourceReaders;
            _graphicsFactory = graphicsFactory;
            _barcodeSizeCalculatorFacade = barcodeSizeCalculatorFacade;
        }

        public bool IsSupported(IComponentViewModel viewModel)
        {
            return viewModel is IBarcodeViewModel;
        }
    
        /// <summary>
        /// Callers must check IsSupported first, because the cast below throws InvalidCastException
        /// for any other view model. The steps keep a fixed order: the overflow check further down
        /// reads the Width, Height and RotateAngle set earlier in this method.
        /// </summary>
        public void PreRefresh(IComponentViewModel viewModel)
        {
            var barcodeViewModel = (IBarcodeViewModel)viewModel;
            var barcodeComponentSettings = barcodeViewModel.Settings as IBarcodeSettings;

            // Settings of any other kind leave the view model untouched.
            if (barcodeComponentSettings == null) return;

            // The first reader that accepts the data source is used; if none does, nothing is
            // updated.
            var readers = _componentDataSourceReaders.FirstOrDefault(r => r.IsSupported(barcodeComponentSettings.DataSource));
            if (readers == null) return;

            var db = readers.Read(barcodeComponentSettings.DataSource, barcodeViewModel);

            // SingleOrDefault throws if two infos share the code type; no match at all is reported
            // as NotSupportedException naming the type.
            var barcode = _barcodesInfo.SingleOrDefault(e => e.BarcodeType == barcodeComponentSettings.CodeType);
            if (barcode == null)
                throw new NotSupportedException(barcodeComponentSettings.CodeType.ToString());
            var isCorrectBarcode = IsBarcodeCorrect(barcode, barcodeComponentSettings, db.JoinedValue);
            // A valid value is shown in the foreground colour with its data-source metadata; an
            // invalid one is shown red with the type's default value instead.
            barcodeViewModel.BarcodeColor = isCorrectBarcode ? barcodeViewModel.ForegroundColor : RedBarcode;
            barcodeViewModel.EncodedTextModel = isCorrectBarcode ? new TextViewModel(db.JoinedValue, db.Metadata) : new TextViewModel(barcode.DefaultValue);

            var fixedWidth = barcodeComponentSettings.BarcodeWidth;
            // A configured width of zero means the width is calculated: BarcodeWidth 0 asks the
            // facade for a width fitted to the encoded text, while 200 is used as it is.
            var calculateWidth = fixedWidth == 0;

            if (calculateWidth)
            {
                fixedWidth = _barcodeSizeCalculatorFacade.CalculateWidth(barcodeComponentSettings, barcodeViewModel.EncodedText);
            }
            SetSize(barcodeViewModel, barcodeComponentSettings, fixedWidth, barcodeComponentSettings.BarcodeHeight);
            // The back-side rotation only applies when the marker rotates its back side and this
            // component sits on the back area.
            var rotatedBackSide = barcodeViewModel.MarkerViewModel.RotatedBackSide && barcodeComponentSettings.Area == MarkerArea.Back;
            var orientation = _imageSizeCalculator.CalculateOrientation(barcodeComponentSettings.Orientation, rotatedBackSide);
            barcodeViewModel.RotateAngle = OrientationHelper.OrientationToRotateAngle(orientation);

            // Same cell that SetSize looked up; it bounds both the edit area and the overflow
            // check.
            var cell = barcodeViewModel.MarkerViewModel
                                       .CellsMatrix[barcodeComponentSettings.Area][barcodeComponentSettings.Row][barcodeComponentSettings.Col];

            SetEditingModeSize(barcodeViewModel, orientation, cell);
            
            var barcodeImageViewModel = viewModel as IBarcodeImageViewModel;
            var barcodeRenderer = _barcodeRenderers.SingleOrDefault(r => r.IsSupported(barcodeComponentSettings));
            // Plain barcode view models, or settings that no renderer accepts, stop here with the
            // layout set but no image; SingleOrDefault throws if more than one renderer accepts
            // them.
            if (barcodeImageViewModel == null || barcodeRenderer == null) return;

            var incorrectBarcode = false;
            // Uses the Width, Height and RotateAngle set above, so it must stay after SetSize and
            // the rotation step.
            var tooLarge = IsExceedingHeight(barcodeViewModel, cell) || IsExceedingWidth(barcodeViewModel, cell);
            var res = Core.Models.Resolutions.Instance.Navigator;
            // The canvas matches the fixed or calculated width and the configured height, not the
            // cell size.
            var bitmap = _graphicsFactory.CreateCanvas(fixedWidth, barcodeComponentSettings.BarcodeHeight, 300);
            using (var graphics = _graphicsFactory.CreateGraphics(bitmap))
            {
                graphics.SetAntiAliasRendering();

                // For an invalid value BarcodeColor is "Red", which the brush cache resolves to
                // the red brush.
                var brush = CreateComponentBrush(barcodeViewModel.BarcodeColor);
                graphics.SetBrush(brush);
                // An oversize barcode is still drawn with its real text, only in red.
                if (tooLarge)
                {
                    barcodeViewModel.BarcodeColor = RedBarcode;
                    graphics.SetBrush(GraphicsBrush.Red);
                }

                try
                {
                    if (barcodeComponentSettings is IBarcode1DSettings)
                    {
                        // A one-dimensional code is drawn around the centre, so it is shifted
                        // right by half its width before drawing.
                        graphics.TranslateTransform(fixedWidth / 2.0, 0.0);
                    }

                    // WriterException from ZXing and ArgumentException mark text the renderer
                    // cannot encode; any other exception propagates.
                    barcodeRenderer.Render(graphics, barcodeComponentSettings, barcodeViewModel.EncodedText, res);
                }
                catch (WriterException)
                {
                    incorrectBarcode = true;
                }
                catch (ArgumentException)
                {
                    incorrectBarcode = true;
                }
                if (incorrectBarcode)
                {
                    // NoReportHistory is raised only around the swap to the default value and is
                    // cleared right after it.
                    barcodeViewModel.NoReportHistory = true;
                    barcodeViewModel.EncodedTextModel = new TextViewModel(barcode.DefaultValue);
                    barcodeViewModel.NoReportHistory = false;
                    barcodeViewModel.BarcodeColor = RedBarcode;
                    barcodeViewModel.ValidationInfos.Add(GridValidationInfo.TextTooLongToBeEncoded);
                    graphics.SetBrush(GraphicsBrush.Red);
                    // This second render sits outside the try block, so a failure to draw the
                    // default value propagates to the caller.
                    barcodeRenderer.Render(graphics, barcodeComponentSettings, barcodeViewModel.EncodedText, res);
                }
                // Flushed inside the using block so all drawing reaches the bitmap before the
                // graphics object is disposed and the bitmap is converted.
                graphics.Flush();
            }

            barcodeImageViewModel.ImageData = _imageConverter.BitmapToBitmapImage(bitmap);
        }

        /// <summary>
        /// At angles that are multiples of 180 the width is compared with the cell width; otherwise
        /// the barcode lies sideways and is compared with the cell height. Hidden components never
        /// count as exceeding. Example: width 150 in a cell 100 wide and 200 high exceeds at 0
        /// degrees but not at 90.
        /// </summary>
        protected bool IsExceedingWidth(IGridComponentViewModel barcodeComponent, ICellDimension cellDimension)
        {
            var width = barcodeComponent.Width;
            return barcodeComponent.RotateAngle % 180 == 0 ?
                   !barcodeComponent.IsHidden && width > cellDimension.Width :
                   !barcodeComponent.IsHidden && width > cellDimension.Height;
        }

        /// <summary>
        /// Mirror of IsExceedingWidth: the height is compared with the cell height when upright and
        /// with the cell width when turned by 90 or 270 degrees.
        /// </summary>
        protected static bool IsExceedingHeight(IGridComponentViewModel barcodeComponent, ICellDimension cellDimension)
        {
            var height = barcodeComponent.Height;
            return barcodeComponent.RotateAngle % 180 == 0 ?
                   !barcodeComponent.IsHidden && height > cellDimension.Height :
                   !barcodeComponent.IsHidden && height > cellDimension.Width;
        }

        /// <summary>
        /// Finds the component's cell and asks the calculator for its top-left pixel position. The
        /// calculator takes height before width and receives the orientation straight from the
        /// settings, not the back-side-adjusted one.
        /// </summary>
        private void SetSize(IComponentViewModel componentViewModel, IGridComponentSettings gridComponent, int width, int height)
        {
            var cellDimension = componentViewModel.MarkerViewModel
                                                   .CellsMatrix[gridComponent.Area][gridComponent.Row][gridComponent.Col];
            var itemLocation = _imageSizeCalculator.CalculateItemLocation(cellDimension, height, width, gridComponent,
                                                                          gridComponent.Orientation);

            componentViewModel.Height = height;
            componentViewModel.Width = width;
            componentViewModel.Left = itemLocation.ItemLeftPx;
            componentViewModel.Top = itemLocation.ItemTopPx;
        }

        /// <summary>
        /// The edit area's width, height and position are each computed by the facade from the
        /// cell, the view model and the back-side-adjusted orientation, with a factor of one.
        /// </summary>
        private void SetEditingModeSize(IComponentViewModel componentViewModel, Orientation orientation, ICellDimension cellDimensions)
        {
            componentViewModel.EditWidth = _barcodeSizeCalculatorFacade.CalculateEditAreaWidth(cellDimensions, componentViewModel,
                                                                                       orientation, decimal.One);
            componentViewModel.EditHeight = _barcodeSizeCalculatorFacade.CalculateEditAreaHeight(cellDimensions, componentViewModel,
                                                                                        orientation, decimal.One);
            var editingViewModelLocation = _barcodeSizeCalculatorFacade.CalculateComponentLocation(cellDimensions, componentViewModel,
                                                                                           orientation, decimal.One);
            componentViewModel.EditLeft = editingViewModelLocation.ItemLeftPx;
            componentViewModel.EditTop = editingViewModelLocation.ItemTopPx;
        }

    }
}
