/*
 * Prepares a barcode component for display before it is refreshed. It sizes the component and
 * places it in its grid cell, checks the text against the barcode type, and sets the colour,
 * encoded text and rotation; for 2D barcodes it also renders an image into ImageData.
 * InitCellDimension must run first, because it sets both the displayed and the edit rectangle;
 * UpdateComponentEditArea then adjusts only the edit rectangle. Text that is invalid or cannot be
 * encoded is replaced by the barcode type's default value, drawn in BrokenTextColor.
 */
using System;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode;
using Ralsalor.Printing.MkSeriesDevices.Services;
using Ralsalor.Printing.MkSeriesDevices.Validators;
using Orientation = Ralsalor.Core.MarkerComponents.Orientation;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.ComponentPreRefreshServices
{
    public class BarcodeComponentPreRefreshService : IComponentPreRefreshService
    {
        /// <summary>
        /// This named colour replaces the foreground colour when the text fails validation or
        /// encoding, and ColorTranslator.FromHtml accepts it as a colour name.
        /// </summary>
        private const string BrokenTextColor = "Red";

        private readonly IImageSizeCalculator _imageSizeCalculator;
        private readonly IImageConverter _imageConverter;
        /// <summary>
        /// This array is searched by CodeType on every call. At most one entry may match, since
        /// SingleOrDefault throws on duplicates, and when no entry matches PreRefresh throws
        /// NotSupportedException.
        /// </summary>
        private readonly IBarcodeInfo[] _barcodesInfo;
        private readonly IBarcodeRenderer[] _barcodeRenderers;

        public BarcodeComponentPreRefreshService(IImageSizeCalculator imageSizeCalculator,
                                                 IImageConverter imageConverter,
                                                 IBarcodeInfo[] barcodesInfo,
                                                 IBarcodeRenderer[] barcodeRenderers)
        {
            this._imageSizeCalculator = imageSizeCalculator;
            this._imageConverter = imageConverter;
            this._barcodesInfo = barcodesInfo;
            this._barcodeRenderers = barcodeRenderers;
        }

        public bool IsSupported(IComponentViewModel viewModel)
        {
            return viewModel is IBarcodeViewModel;
        }

        /// <summary>
        /// The view model must be an IBarcodeViewModel, as IsSupported checks, or the cast throws.
        /// If the settings are not IBarcodeSettings, the component is left untouched.
        /// </summary>
        public void PreRefresh(IComponentViewModel viewModel)
        {
            var barcode = (IBarcodeViewModel)viewModel;
            if (!(barcode.Settings is IBarcodeSettings))
            {
                return;
            }
            var barcodeSettings = (IBarcodeSettings)barcode.Settings;

            InitCellDimension(barcode, barcodeSettings, barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight);

            var settings = barcodeSettings;
            var barcodeInfo = this._barcodesInfo.SingleOrDefault(x => x.BarcodeType == settings.CodeType);
            if (barcodeInfo == null)
            {
                throw new System.NotSupportedException(settings.CodeType.ToString());
            }
            // If the value fails the check it is not encoded; the type's default value is shown
            // instead, in red.
            var isValid = barcodeInfo.CheckValue(barcode.Text, barcodeSettings);

            barcode.BarcodeColor = isValid ? barcode.ForegroundColor : BrokenTextColor;
            barcode.EncodedText = isValid ? barcode.Text : barcodeInfo.DefaultValue;
            
            // The rotated-back-side flag applies only to barcodes in the back area; front barcodes
            // keep their own orientation.
            var areBackSideComponentsRotated = barcode.MarkerViewModel.RotatedBackSide;
            var orientation = this._imageSizeCalculator.CalculateOrientation(barcodeSettings.Orientation,
                                                                            areBackSideComponentsRotated &&
                                                                            barcodeSettings.Area == MarkerArea.Back);

            barcode.RotateAngle = OrientationHelper.OrientationToRotateAngle(orientation);
            var cellDimensions = barcode.MarkerViewModel.CellsMatrix[barcodeSettings.Area][barcodeSettings.Row][barcodeSettings.Col];
            
            // This must run after InitCellDimension, because it reads Left, Top, Width and
            // EditWidth from that step. A scale of 1 leaves the widths unchanged.
            UpdateComponentEditArea(barcode, orientation, cellDimensions, 1);

            var barcode2D = barcode as IBarcode2DViewModel;
            // The single renderer that supports these settings is chosen. The cast gives null for
            // a renderer that is not 2D, so 1D barcodes get no image here.
            var barcode2DRenderer = this._barcodeRenderers.SingleOrDefault(x => x.IsSupported(barcodeSettings)) as IBarcode2DRenderer;
            if (barcode2D != null && barcode2DRenderer != null)
            {
                var useWhite = barcode2D.MarkerViewModel.Media.Color.ForegroundColorCode == "#FFFFFFFF";

                var tooLongTextHit = false;
                byte[] bits = null;
                // Failures from ZXing or from argument checks are both treated as text too long to
                // encode. The retry below with the default value has no guard, so a failure there
                // propagates.
                try
                {
                    bits = barcode2DRenderer.GetColorBits(barcodeSettings,
                                                          barcode.EncodedText,
                                                          useWhite);
                }
                catch (ZXing.WriterException)
                {
                    tooLongTextHit = true;
                }
                catch (System.ArgumentException)
                {
                    tooLongTextHit = true;
                }

                if (tooLongTextHit)
                {
                    barcode.EncodedText = barcodeInfo.DefaultValue;
                    barcode.BarcodeColor = BrokenTextColor;
                    barcode.ValidationInfos.Add(MkValidationInfo.TextTooLongToBeEncoded);
                    bits = barcode2DRenderer.GetColorBits(barcodeSettings,
                                                          barcode.EncodedText,
                                                          useWhite);
                }

                var dx = System.Drawing.ColorTranslator.FromHtml(barcode.BarcodeColor);

                barcode2D.ImageData = this._imageConverter.ColorsBitsToBitmapImage(bits,
                                                                          barcodeSettings.BarcodeWidth,
                                                                          barcodeSettings.BarcodeHeight,
                                                                          dx);
            }

        }

        /// <summary>
        /// The content rectangle is placed in the cell given by Area, Row and Col. The same size
        /// and position go to both the displayed and the edit rectangle, so the edit area starts
        /// out identical to the component.
        /// </summary>
        private void InitCellDimension(IComponentViewModel component, IGridComponentSettings cellSettings, int contentWidth, int contentHeight)
        {
            var cell = component.MarkerViewModel.CellsMatrix[cellSettings.Area][cellSettings.Row][cellSettings.Col];

            var itemLocation = this._imageSizeCalculator.CalculateItemLocation(cell, contentHeight, contentWidth,
                                                                      cellSettings, cellSettings.Orientation);


            component.Height = contentHeight;
            component.Width = contentWidth;
            component.Left = itemLocation.ItemLeftPx;
            component.Top = itemLocation.ItemTopPx;

            component.EditHeight = contentHeight;
            component.EditWidth = contentWidth;
            component.EditLeft = itemLocation.ItemLeftPx;
            component.EditTop = itemLocation.ItemTopPx;
        }

        /// <summary>
        /// Horizontal orientations keep the edit area on the component. Vertical ones centre it in
        /// the cell, then keep it inside the marker width: the component first moves left, but not
        /// past 0, and any remaining overflow is cut from EditWidth. Example: marker width 200,
        /// EditLeft 20, EditWidth 250 gives rightSpace 70; EditLeft becomes 0, leaving 50 of
        /// overflow, so EditWidth drops to 200.
        /// </summary>
        private static void UpdateComponentEditArea(IComponentViewModel component, Orientation textOrientation, ICellDimension cellDimension, decimal scaleX)
        {
            if (textOrientation == Orientation.Horizontal ||
                textOrientation == Orientation.HorizontalFlip)
            {
                component.EditLeft = component.Left;
                component.EditTop = component.Top;
                return;
            }

            // Integer division halves each size, so odd sizes round down. The left edge is clamped
            // at 0, but the top edge is not.
            component.EditLeft = Math.Max(0, cellDimension.Left + cellDimension.Width / 2 - (int)(component.Width * scaleX) / 2);
            component.EditTop = cellDimension.Top + cellDimension.Height / 2 - component.Height / 2;

            var currentLeft = component.EditLeft;
            var rightSpace = currentLeft + (int)(component.EditWidth * scaleX) - component.MarkerViewModel.Width;

            if (rightSpace <= 0) return;

            if (currentLeft > 0)
            {
                component.EditLeft = Math.Max(0, currentLeft - rightSpace);
                rightSpace = Math.Max(0, rightSpace - currentLeft);
            }

            component.EditWidth -= (int)(rightSpace / scaleX);
        }
    }
}
