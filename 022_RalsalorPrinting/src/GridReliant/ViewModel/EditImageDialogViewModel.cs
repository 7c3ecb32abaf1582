/*
 * Loads an image and fits it into a grid cell, then renders a preview that is either kept in
 * colour or reduced to black and white at a threshold. The image can come from a file dialog, a
 * saved path or stored pixel data. Sizes shown to the user are pixel counts divided by 12.
 * Initialize must run first: it sets the maximum size from the cell, swaps it for vertical
 * orientations, allows colour only for the laser printer code and restores a previous image. Every
 * change resizes from the loaded input and then rebuilds OutputImage and AfterImage. Applying,
 * enabled once AfterImage exists, publishes a close event carrying Id.
 */
using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.GridReliant.Properties;
using Ralsalor.Printing.GridReliant.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Orientation = Norbeza.Core.Components.Enums.Orientation;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class EditImageDialogViewModel : BindableBase, IEditImageDialogViewModel
    {
        private readonly IImageConverter imageConverter;
        private readonly IEventAggregator eventAggregator;
        private readonly IImageOpenService imageOpenService;
        private readonly IFileWrapper fileWrapper;
        private readonly IResolution resolution;
        /// <summary>
        /// Starting value for BlackSamplingLevel. It is also used when saved settings hold 0.
        /// </summary>
        private const int WHITE_TRESHOLD = 172;
        /// <summary>
        /// Output of the last Resize, which UpdateImage reads.
        /// </summary>
        private Bitmap resizedImage;
        private BitmapImage beforeImage;
        private BitmapImage afterImage;
        private int blackSamplingLevel;
        private decimal height;
        private decimal maxHeight;
        private decimal maxWidth;
        private decimal width;
        /// <summary>
        /// Holds the image as loaded, not resized, so repeated rescaling always starts from the
        /// same source.
        /// </summary>
        private Bitmap resizedInput;
        private Orientation orientation;
        private bool preserveColorImage;
        private bool autoSize;
        private string sourcePath;
        private bool canAutoResize;
        private Bitmap outputImage;
        private readonly DelegateCommand applyImageCommand;
        private readonly DelegateCommand selectImageCommand;
        private bool canPreserveColorImage;
        private bool isVerticallyRotated;

        public Guid Id { get; }

        public string Title => Resources.EditImageDialogTitle;

        public Bitmap OutputImage
        {
            get => outputImage;
            set => outputImage = value;
        }

        public BitmapImage BeforeImage
        {
            get => beforeImage;
            set => SetProperty(ref beforeImage, value);
        }

        public BitmapImage AfterImage
        {
            get => afterImage;
            // Apply becomes available once a preview exists.
            set => SetProperty(ref afterImage, value, () => applyImageCommand.RaiseCanExecuteChanged());
        }

        public int BlackSamplingLevel
        {
            get => blackSamplingLevel;
            // Changing the threshold rebuilds the preview at once.
            set => SetProperty(ref blackSamplingLevel, value, UpdateImage);
        }

        public bool AutoSize
        {
            get => autoSize;
            set => SetProperty(ref autoSize, value);
        }

        public bool CanAutoResize
        {
            get => canAutoResize;
            set => SetProperty(ref canAutoResize, value);
        }

        public string SourcePath
        {
            get => sourcePath;
            set => SetProperty(ref sourcePath, value);
        }

        public DelegateCommand ApplyImageCommand => applyImageCommand;

        public DelegateCommand SelectImageCommand => selectImageCommand;

        public EditImageDialogViewModel(IImageConverter imageConverter, IEventAggregator eventAggregator, IImageOpenService imageOpenService, IFileWrapper fileWrapper, IResolution resolution)
        {
            Id = Guid.NewGuid();

            this.imageConverter = imageConverter;
            this.eventAggregator = eventAggregator;
            this.imageOpenService = imageOpenService;
            this.fileWrapper = fileWrapper;
            this.resolution = resolution;

            blackSamplingLevel = WHITE_TRESHOLD;
            CanAutoResize = true;
            applyImageCommand = new DelegateCommand(CloseDialog, CanApplyImage);
            selectImageCommand = new DelegateCommand(SelectImage);
        }

        private bool CanApplyImage()
        {
            return !(AfterImage == null);
        }

        /// <summary>
        /// Cancelling the dialog ends quietly. The current maximum is turned back into pixels and
        /// recomputed, e.g. MaxWidth 50 gives 600 and then 50 again, before the new image is fitted
        /// using its own pixel size.
        /// </summary>
        private void SelectImage()
        {
            BitmapDescription imageDescription;
            try
            {
                imageDescription = imageOpenService.OpenImageFromDialog();
            }
            catch (OperationCanceledException)
            {
                return;
            }

            var image = imageDescription.Image;
            SourcePath = imageDescription.ImageSource;
            SetMaxSize((int)(MaxWidth * 12), (int)(MaxHeight * 12));
            SetInputImage(image, image.Width, image.Height);
            RaiseAllProperties();
        }

        public decimal MaxWidth
        {
            get => maxWidth;
            set => SetProperty(ref maxWidth, value);
        }

        public decimal MaxHeight
        {
            get => maxHeight;
            set => SetProperty(ref maxHeight, value);
        }

        public decimal Width
        {
            get => width;
            // Routes through SetScaleChanges so width and height scale together and keep the
            // aspect ratio. An out-of-range value leaves both unchanged.
            set
            {
                if (value == width)
                {
                    return;
                }

                SetScaleChanges(width, value);
            }
        }

        public decimal Height
        {
            get => height;
            set
            {
                if (value == height)
                {
                    return;
                }

                SetScaleChanges(height, value);
            }
        }

        /// <summary>
        /// The factor is relative to the previous value. Example: width 40 set to 30 gives 0.75, so
        /// height 60 becomes 45 and the image is resized to 360 x 540 pixels. The backing fields
        /// are assigned directly so the setters are not re-entered.
        /// </summary>
        private void SetScaleChanges(decimal initial, decimal current)
        {
            var scaleFactor = current / initial;

            if (!CheckRange(scaleFactor))
            {
                return;
            }

            height = Height * scaleFactor;
            width = Width * scaleFactor;
            RaisePropertyChanged(nameof(Width));
            RaisePropertyChanged(nameof(Height));
            RaiseAllProperties();
            Resize(resizedInput, (int)(Width * 12), (int)(Height * 12));
            UpdateImage();
        }

        /// <summary>
        /// Both scaled sides must lie between 1 and the matching maximum.
        /// </summary>
        private bool CheckRange(decimal scalefactor)
        {
            var scaledWidth = Width * scalefactor;
            var scaledHeight = Height * scalefactor;

            if (scaledWidth < 1 || scaledWidth > MaxWidth || scaledHeight < 1 || scaledHeight > MaxHeight)
            {
                return false;
            }

            return true;
        }

        private void RaiseAllProperties()
        {
            RaisePropertyChanged("IsOutOfRange");
            RaisePropertyChanged("IsOutOfRangeToolTip");
            RaisePropertyChanged("ResizePreview");
            RaisePropertyChanged("AutoResizeToolTip");
        }

        /// <summary>
        /// The pixel size used for resizing, truncated toward zero.
        /// </summary>
        public int TargetWidthPixels => (int)(Width * 12);

        public int TargetHeightPixels => (int)(Height * 12);

        public int TargetRotation => OrientationHelper.OrientationToRotateAngle(orientation);

        private void CloseDialog()
        {
            eventAggregator.GetEvent<CloseModalDialogEvent>().Publish(new ModalDialogInfo(Id, true));
        }

        /// <summary>
        /// Order matters. The before preview comes from the unscaled image, SizeToFit then sets
        /// width and height, and Resize and UpdateImage use those. The width and height arguments
        /// can differ from the bitmap's own size when they come from saved settings.
        /// </summary>
        private void SetInputImage(Bitmap image, int width, int height)
        {
            resizedInput = image;
            var bytes = imageConverter.BitmapToBytes(image);
            BeforeImage = imageConverter.ByteArrayToBitmapImage(bytes);
            SizeToFit(width, height, (int)(MaxWidth * 12), (int)(MaxHeight * 12));
            Resize(image, (int)(Width * 12), (int)(Height * 12));
            UpdateImage();
            RaisePropertyChanged(nameof(preserveColorImage));
        }

        /// <summary>
        /// Reopens the saved file but fits it using the stored ImageWidth and ImageHeight.
        /// </summary>
        private void UpdateWithAutoSizing(IImageSettings currentSettings)
        {
            // Set through the field so UpdateImage does not run before an image exists.
            blackSamplingLevel = currentSettings.BlackSamplingLevel == 0 ? WHITE_TRESHOLD : currentSettings.BlackSamplingLevel;
            SourcePath = currentSettings.SourcePath;
            var result = imageOpenService.OpenImageFromFile(SourcePath);
            SetInputImage(result.Image, currentSettings.ImageWidth, currentSettings.ImageHeight);
            RaiseAllProperties();
        }

        private void UpdateImageUsingImageData(IImageSettings currentSettings)
        {
            blackSamplingLevel = currentSettings.BlackSamplingLevel == 0 ? WHITE_TRESHOLD : currentSettings.BlackSamplingLevel;
            // Stored pixel data is decoded as colour or as black, following the PreserveColorImage
            // value restored in Initialize.
            var image = PreserveColorImage ? imageConverter.ColorsBitsToColorBitmap(currentSettings.ImageData, currentSettings.ImageWidth, currentSettings.ImageHeight, resolution) : imageConverter.ColorsBitsToBitmap(currentSettings.ImageData, currentSettings.ImageWidth, currentSettings.ImageHeight, Color.Black, resolution);
            SetInputImage(image, currentSettings.ImageWidth, currentSettings.ImageHeight);
            RaiseAllProperties();
        }

        /// <summary>
        /// A width of 0 means an open length, so the maximum width becomes ten times the maximum
        /// height, e.g. height 240 gives MaxHeight 20 and MaxWidth 200.
        /// </summary>
        private void SetMaxSize(int sizeWidth, int sizeHeight)
        {
            MaxHeight = sizeHeight / 12m;
            MaxWidth = sizeWidth == 0 ? MaxHeight * 10 : sizeWidth / 12m;
        }

        private void CheckPrinterCapabilities(Orientation imageOrientation, int printerId)
        {
            CanPreserveColorImage = printerId == PrintersCodes.Laser;
            orientation = imageOrientation;
            if (imageOrientation == Orientation.VerticalMirrored ||
                imageOrientation == Orientation.Vertical)
            {
                IsVerticallyRotated = true;
                var auxLenght = maxHeight;
                MaxHeight = maxWidth;
                MaxWidth = auxLenght;
            }
        }

        /// <summary>
        /// With null settings only the limits are set: width and height equal the maximum and no
        /// preview exists, so Apply stays disabled. A saved path that exists is reloaded. Otherwise
        /// stored data is used and auto resize is turned off.
        /// </summary>
        public void Initialize(int gridCellWidth, int gridCellHeight, Orientation orientation, int printerId, IImageSettings currentSettings)
        {
            SetMaxSize(gridCellWidth, gridCellHeight);
            CheckPrinterCapabilities(orientation, printerId);
            width = MaxWidth;
            height = MaxHeight;
            if (currentSettings == null)
            {
                return;
            }

            // Assigned through the fields so that UpdateImage does not run before an image is
            // loaded.
            preserveColorImage = currentSettings.PreserveColor;
            autoSize = currentSettings.AutoSize;
            if (ShouldUsePathImage(currentSettings))
            {
                UpdateWithAutoSizing(currentSettings);
                return;
            }

            UpdateImageUsingImageData(currentSettings);
            CanAutoResize = false;
        }

        private bool ShouldUsePathImage(IImageSettings currentSettings)
        {
            return !string.IsNullOrEmpty(currentSettings.SourcePath) && fileWrapper.Exists(currentSettings.SourcePath);
        }

        public bool PreserveColorImage
        {
            get => preserveColorImage;
            set => SetProperty(ref preserveColorImage, value, UpdateImage);
        }

        public bool CanPreserveColorImage
        {
            get => canPreserveColorImage;
            private set => canPreserveColorImage = value;
        }

        public bool IsVerticallyRotated
        {
            get => isVerticallyRotated;
            set => isVerticallyRotated = value;
        }


        private void Resize(Bitmap image, int width, int height)
        {
            var newImage = imageConverter.ResizeAndStandardizeBitmapToRequestedDpi32Bpp(image, width, height, resolution);
            resizedImage = newImage;
        }

        /// <summary>
        /// Takes the smaller of the two ratios and caps it at 1, so images shrink but never grow.
        /// Example: 1200 x 600 into 600 x 600 gives 0.5, so 600 x 300, which is width 50 and height
        /// 25.
        /// </summary>
        private void SizeToFit(int initialWith, int initialHeight, int maximumWidth, int maximumHeight)
        {
            var heightRatio = (double)maximumHeight / initialHeight;
            var widthRatio = (double)maximumWidth / initialWith;
            var result = Math.Min(heightRatio, widthRatio);
            if (result > 1)
            {
                result = 1;
            }

            var targetWidthDots = (int)(initialWith * result);
            var targetHeightDots = (int)(initialHeight * result);

            width = (decimal)targetWidthDots / 12;
            height = (decimal)targetHeightDots / 12;
        }

        /// <summary>
        /// Setting AfterImage re-evaluates the Apply command. In black-and-white mode the threshold
        /// is BlackSamplingLevel.
        /// </summary>
        private void UpdateImage()
        {
            OutputImage = PreserveColorImage ? resizedImage : imageConverter.ConvertStandardizedBitmapToBlackAndWhite(resizedImage, Color.Transparent, BlackSamplingLevel, resolution);
            var bytes = imageConverter.BitmapToBytes(OutputImage);
            AfterImage = imageConverter.ByteArrayToBitmapImage(bytes);
        }
    }
}
