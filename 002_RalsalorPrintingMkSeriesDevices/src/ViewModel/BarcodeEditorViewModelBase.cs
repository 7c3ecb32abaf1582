/*
 * Shared state and checks for the barcode editor view models. Sizes are held in millimetres and
 * exposed as dot counts at 12 dots per millimetre, with minimums fixed at construction and
 * maximums set by SetInitialSize. The width and height setters notify both units and rerun
 * Validate, which reports the first broken rule through ErrorMessage. Subclasses supply
 * CreatePreviewSettings and ConfirmBarcode and call GeneratePreviewImage, which picks the one
 * renderer that accepts the settings and publishes the result as Image. Until SetInitialSize runs
 * both maximums are 0, so any positive minimum fails validation.
 */
namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using Microsoft.Practices.Prism.ViewModel;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;
    using Ralsalor.Printing.MkSeriesDevices.Services;

    public abstract class BarcodeEditorViewModelBase : NotificationObject, IBarcodeTypeViewModel
    {
        protected readonly IMarkerComponentSettingsService ComponentSettingsService;
        private readonly IBarcodeRenderer[] _barcodeRenderers;
        private readonly IImageConverter _imageConverter;

        private decimal _widthMm;
        private decimal _heightMm;
        private string _errorMessage;

        /// <summary>
        /// Implemented by each barcode type to store its final description in the given cell of
        /// componentSettings.
        /// </summary>
        public abstract void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight, int rowIndex, int colIndex, 
            int area, int barcodeId);

        protected BarcodeEditorViewModelBase(
            IMarkerComponentSettingsService componentSettingsService,
            IBarcodeRenderer[] barcodeRenderers,
            decimal minWidthMm, 
            decimal minHeightMm,
            IList<BarcodeItemViewModel> barcodeItems,
            IImageConverter imageConverter)
        {
            MinWidthMm = minWidthMm;
            MinHeightMm = minHeightMm;
            BarcodeTypes = barcodeItems;
            ComponentSettingsService = componentSettingsService;
            _barcodeRenderers = barcodeRenderers;
            _imageConverter = imageConverter;
        }

        /// <summary>
        /// Attempts to render a print preview image based on the specified user settings.
        /// </summary>
        /// <param name="barcodeSettings">Settings entered by user to render the barcode</param>
        /// <returns>False or True when failure occurs.</returns>
        protected bool GeneratePreviewImage(IBarcodeSettings barcodeSettings)
        {
            // Returns true when rendering failed. Writer and argument errors are caught, so a bad
            // size leaves the old Image in place.
            bool failure = false;

            // Single requires exactly one renderer to accept the settings. If none or several do,
            // it throws InvalidOperationException; that call is outside the try, so the exception
            // reaches the caller.
            Func<IBarcodeRenderer, bool> isSupported = x =>
            {
                return x.IsSupported(barcodeSettings);
            };

            // Convert barcode to image source and assign to Image
            IBarcodeRenderer renderer = _barcodeRenderers.Single(isSupported);

            try
            {
                // Renders with fixed sample content, then round-trips the bitmap through bytes to
                // get a BitmapImage the view can bind to.
                var bitmap = renderer.Render(barcodeSettings, "0000", false);
                byte[] data = _imageConverter.BitmapToBytes(bitmap);
                Image = _imageConverter.ByteArrayToBitmapImage(data);

                // Image has a private auto-setter with no notification, so the change is announced
                // here.
                RaisePropertyChanged(() => Image);
            }
            catch (ZXing.WriterException)
            {
                failure = true;
            }
            catch (ArgumentException)
            {
                failure = true;
            }

            return failure;
        }

        public BitmapImage Image { get; private set; }
        
        public decimal MinWidthMm { get; set; }

        public decimal MinHeightMm { get; set; }

        /// <summary>
        /// An equal value returns early and skips notification and validation. Otherwise both
        /// WidthMm and the derived Width are announced, because Width has no setter of its own.
        /// </summary>
        public virtual decimal WidthMm
        {
            get { return _widthMm; }
            set
            {
                if (value == _widthMm)
                    return;

                _widthMm = value;
                RaisePropertyChanged(() => WidthMm);
                RaisePropertyChanged(() => Width);

                Validate();
            }
        }

        /// <summary>
        /// Mirrors WidthMm, announcing the derived Height as well.
        /// </summary>
        public virtual decimal HeightMm
        {
            get { return _heightMm; }
            set
            {
                if (value == _heightMm)
                    return;

                _heightMm = value;
                RaisePropertyChanged(() => HeightMm);
                RaisePropertyChanged(() => Height);

                Validate();
            }
        }

        public decimal MaxWidthMm { get; private set; }

        public decimal MaxHeightMm { get; private set; }

        /// <summary>
        /// Height in dots.
        /// </summary>
        public int Height
        {
            // The cast truncates: 10.09 mm × 12 = 121.08, which gives 121 dots.
            get { return (int)(HeightMm * 12); }
        }

        /// <summary>
        /// Width in dots
        /// </summary>
        public int Width
        {
            get { return (int)(WidthMm * 12); }
        }

        /// <summary>
        /// Maximums convert the same way; for example, 50 mm gives 600 dots.
        /// </summary>
        public int MaxHeight
        {
            get { return (int)(MaxHeightMm * 12); }
        }

        public int MaxWidth
        {
            get { return (int)(MaxWidthMm * 12); }
        }

        public abstract IBarcodeSettings CreatePreviewSettings();

        /// <summary>
        /// Sets the maximums before the sizes, because the size setters validate against them. A
        /// width of 0 means no width limit was given. The maximum then becomes ten times the height
        /// and the starting width four times the height: a 5 mm height gives a 50 mm limit and a 20
        /// mm width.
        /// </summary>
        public virtual void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm)
        {
            MaxHeightMm = maxHeightMm;
            MaxWidthMm = maxWidthMm == 0 ? maxHeightMm * 10 : maxWidthMm;

            // Height is set before width, so the validation it triggers may still see the old
            // width. The width assignment validates again unless its value is unchanged.
            HeightMm = MaxHeightMm;
            WidthMm = maxWidthMm == 0 ? maxHeightMm * 4 : maxWidthMm;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure sets ErrorMessage. The order is:
        /// maximum below minimum, width too small, height too small, height too large, width too
        /// large.
        /// </summary>
        public virtual bool Validate()
        {
            // Cleared first so that a passing check leaves no stale message.
            ErrorMessage = null;

            if (MaxWidthMm < MinWidthMm || MaxHeightMm < MinHeightMm)
            {
                ErrorMessage = Properties.Resources.BarcodeErrorCodeNotAllowed;
                return false;
            }

            if (WidthMm < MinWidthMm)
            {
                ErrorMessage = Properties.Resources.BarcodeErrorCodeWidthTooSmall;
                return false;
            }

            if (HeightMm < MinHeightMm)
            {
                ErrorMessage = Properties.Resources.BarcodeErrorCodeHeightTooSmall;
                return false;
            }

            if (HeightMm > MaxHeightMm)
            {
                ErrorMessage = Properties.Resources.BarcodeErrorCodeHeightTooLarge;
                return false;
            }

            if (WidthMm > MaxWidthMm)
            {
                ErrorMessage = Properties.Resources.BarcodeErrorCodeWidthTooLarge;
                return false;
            }

            return true;
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // Skipping equal values avoids duplicate PropertyChanged events when Validate
                // repeatedly clears and sets the message.
                if (value == _errorMessage)
                    return;

                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// List of all barcode types that are supported by this application.
        /// </summary>
        public IList<BarcodeItemViewModel> BarcodeTypes { get; private set; }
    }
}
