namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;

    using Ralsalor.Core.Factories;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;
    using Ralsalor.Printing.MkSeriesDevices.Properties;
    using Ralsalor.Printing.MkSeriesDevices.Services;

    /// <summary>
    /// View model coresponding to PDF417 barcode editor
    /// </summary>
    public class BarcodePdf417EditorViewModel : BarcodeEditorViewModelBase, IBarcodePdf417EditorViewModel
    {
        /// <summary>
        /// Starting dot size before SetInitialSize picks one that fits the cell; assigned through
        /// the property in the constructor.
        /// </summary>
        private const int DefaultNarrowElement = 3;
        private readonly IPdf417SizeCalculator _pdf417SizeCalculator;
        private readonly IMarkerSettingsFactory _markerSettingsFactory;
        private int _narrowElement;
        private bool _isInitialized;
        /// <summary>
        /// Level2 is the preselected error correction until saved settings overwrite it.
        /// </summary>
        private int _errorCorrectionLevel = (int)PDFErrorCorrection.Level2;

        /// <summary>
        /// PDF417 is the only type this editor offers, so it gets a single menu entry in the
        /// dialog.
        /// </summary>
        private static readonly IList<BarcodeItemViewModel> SupportedBarcodeTypes = new List<BarcodeItemViewModel>
                                                                                        {
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Pdf417, BarcodeType.Pdf417.ToString())
                                                                                        };

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="componentSettingsService">Component settings service</param>
        /// <param name="pdf417SizeCalculator">The Pdf417 Size Calculator service</param>
        /// <param name="barcodeRenderers">Barcode renderer service</param>
        /// <param name="imageConverter">A converter enabling casting BitmapSource into Bitmap</param>
        /// <param name="markerSettingsFactory">Marker settings factory</param>
        public BarcodePdf417EditorViewModel(IMarkerComponentSettingsService componentSettingsService,
            IPdf417SizeCalculator pdf417SizeCalculator, IBarcodeRenderer[] barcodeRenderers,
            IImageConverter imageConverter, IMarkerSettingsFactory markerSettingsFactory)
            : base(componentSettingsService, barcodeRenderers, 0, 0, SupportedBarcodeTypes, imageConverter)
        {
            _pdf417SizeCalculator = pdf417SizeCalculator;
            _markerSettingsFactory = markerSettingsFactory;
            // The setter recalculates minimum sizes here, but no preview is drawn because
            // _isInitialized is still false.
            NarrowElement = DefaultNarrowElement;
        }

        /// <inheritdoc/>
        public override void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight,
            int rowIndex, int colIndex, int area, int barcodeId)
        {
            // Properties is rebuilt on each read, so columns and rows reflect the current Width,
            // Height and dot size at confirm time.
            var barcodeDescription = new Pdf417Description(Width, Height, Properties);
            ComponentSettingsService.ChangeCellToPdf417(componentSettings, mediaHeight, rowIndex, colIndex, area, barcodeDescription);
        }

        /// <summary>
        /// Sets control size - barcode with pdf417 is rectangle that depends on narrowElement and ErrorCorrectionLevel.
        /// </summary>
        /// <param name="maxWidthMm">Maximum barcode width (in mm)</param>
        /// <param name="maxHeightMm">Maximum barcode height (in mm)</param>
        public override void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm)
        {
            // Converts to 1/12 mm units and truncates; for example 25.4 mm becomes 304 units.
            var maxHeight = (int)(maxHeightMm * UnitConverterMm12.MmTo12);
            var maxWidth = (int)(maxWidthMm * UnitConverterMm12.MmTo12);

            // The narrow element is fitted against initialMaxWidth, while maxWidth is only what
            // the calculator is told the limit is.
            var initialMaxWidth = maxWidth;
            // If media is of continuous type, there is no width limit 
            if (maxWidthMm == 0)
            {
                // Continuous media has no width, so height scales both bounds: 10 times height as
                // the hard limit, 4 times for the initial fit.
                maxWidth = maxHeight * 10; // assume max length 
                initialMaxWidth = maxHeight * 4; // assume max length 
            }

            // Sizes at dot size 1 give the smallest symbol; the largest whole multiple that still
            // fits becomes the initial dot size.
            var calculatedMinHeight = _pdf417SizeCalculator.CalculatePdf417MinHeight(1, ErrorCorrectionLevel, maxWidth, maxHeight);
            var calculatedMinWidth = _pdf417SizeCalculator.CalculatePdf417MinWidth(1, ErrorCorrectionLevel, maxWidth, maxHeight);
            var initialNarrowElement = 1;
            // A zero from the calculator would divide by zero, so dot size stays 1 in that case.
            if (0 < calculatedMinWidth && 0 < calculatedMinHeight)
            {
                // Integer division rounds down: a 120 unit tall cell with a 50 unit minimum height
                // allows dot size 2 on that axis.
                var newNarrowElement = System.Math.Min(maxHeight / calculatedMinHeight, initialMaxWidth / calculatedMinWidth);
                // A symbol bigger than the cell even at dot size 1 gives 0 here; 1 is kept so
                // Validate can report it.
                initialNarrowElement = newNarrowElement > 0 ? newNarrowElement : 1;
            }

            // Sets the field directly to bypass the setter, which would recalculate with MaxWidth
            // and MaxHeight before base.SetInitialSize sets them.
            _narrowElement = initialNarrowElement;
            RaisePropertyChanged(() => NarrowElement);

            // Uses initialMaxWidth, so on continuous media the minimum size is computed against
            // the 4 times height limit.
            RecalculateMinimalCodeSize(initialMaxWidth, maxHeight);

            // The preview stays off until the base has set its sizes; turning it on earlier would
            // render with stale dimensions.
            base.SetInitialSize(maxWidthMm, maxHeightMm);
            _isInitialized = true;
            RenderPreviewImage();
        }

        /// <summary>
        /// Barcode 'big' dots size
        /// </summary>
        public int NarrowElement
        {
            get
            {
                return _narrowElement;
            }
            set
            {
                // Equal values return early, which skips the recalculation and the preview redraw.
                if (value == _narrowElement)
                {
                    return;
                }
                _narrowElement = value;
                RaisePropertyChanged(() => NarrowElement);
                // A new dot size changes the minimum symbol size, so the minimums are recalculated
                // before the preview is validated.
                RecalculateMinimalCodeSize(MaxWidth, MaxHeight);
                RenderPreviewImage();
            }
        }

        private void RecalculateMinimalCodeSize(int maxWidth, int maxHeight)
        {
            // Calculator results are in 1/12 mm and are converted to mm for comparison against the
            // MaxWidthMm and MaxHeightMm limits.
            MinWidthMm = _pdf417SizeCalculator.CalculatePdf417MinWidth(_narrowElement, ErrorCorrectionLevel, maxWidth, maxHeight) / UnitConverterMm12.MmTo12;
            MinHeightMm = _pdf417SizeCalculator.CalculatePdf417MinHeight(_narrowElement, ErrorCorrectionLevel, maxWidth, maxHeight) / UnitConverterMm12.MmTo12;
        }

        /// <summary>
        /// Barcode width (in mm)
        /// </summary>
        public override decimal WidthMm
        {
            get
            {
                return base.WidthMm;
            }

            set
            {
                base.WidthMm = value;
                // Every size change redraws the preview, and the redraw only happens while
                // Validate passes.
                RenderPreviewImage();
            }
        }

        /// <summary>
        /// Barcode height (in mm)
        /// </summary>
        public override decimal HeightMm
        {
            get
            {
                return base.HeightMm;
            }

            set
            {
                base.HeightMm = value;
                RenderPreviewImage();
            }
        }

        /// <summary>
        /// Error correction level
        /// </summary>
        public int ErrorCorrectionLevel
        {
            get
            {
                return _errorCorrectionLevel;
            }
            set
            {
                // Equal values return early; any other level changes the minimum symbol size, so
                // the minimums are recalculated.
                if (value == _errorCorrectionLevel)
                {
                    return;
                }
                _errorCorrectionLevel = value;
                RaisePropertyChanged(() => ErrorCorrectionLevel);
                RecalculateMinimalCodeSize(MaxWidth, MaxHeight);
                RenderPreviewImage();
            }
        }

        private void RenderPreviewImage()
        {
            // Before SetInitialSize the sizes are not yet meaningful, so rendering waits for the
            // flag.
            if (_isInitialized && Validate())
            {
                var settings = CreatePreviewSettings();
                GeneratePreviewImage(settings);
            }
        }

        /// <summary>
        /// DisableEci option. ECI(Extended Channel Interpretations) ECI allow
        /// storage of an alternative character encoding besides the default
        /// ISO 8859-2 character set (Latin characters).  Certain
        /// interpretation techniques such as Hanover require storage
        /// of Extended Channel Interpretations (ECI) in symbols. The ECI Assignment
        /// document details all the ECIs that have been assigned. The assignment
        /// of ECIs allows PDF417 symbols to unambiguously specify alternative character
        /// set encodings to be used when interpreting the data stored in a PDF417 
        /// symbol. ECIs are supported in Byte mode only encoding in PDF417 symbols
        /// </summary>
        public bool DisableEci
        {
            get;
            set;
        }

        /// <summary>
        /// UseUtf8 option. This option allows you to use data with chars from other encodings then Default (ANSI) and
        /// still are interpreted correctly by MK printers and also by barcode devices.
        /// This option has best effect in combination with MK Check barcode scanner. 
        /// </summary>
        public bool UseUtf8
        {
            get;
            set;
        }

        /// <summary>
        /// List of error correction level to offer user choose from in UI
        /// </summary>
        public static int[] ErrorCorrectionLevelsList
        {
            get
            {
                return new[]
                           {
                               (int)PDFErrorCorrection.Level0,
                               (int)PDFErrorCorrection.Level1,
                               (int)PDFErrorCorrection.Level2,
                               (int)PDFErrorCorrection.Level3,
                               (int)PDFErrorCorrection.Level4,
                               (int)PDFErrorCorrection.Level5,
                               (int)PDFErrorCorrection.Level6,
                               (int)PDFErrorCorrection.Level7,
                               (int)PDFErrorCorrection.Level8
                           };
            }
        }

        private Pdf417Properties Properties
        {
            get
            {
                // Columns depend on Width and rows on Height at the current dot size; either can
                // come out below 1 for a small cell.
                return new Pdf417Properties(
                            _pdf417SizeCalculator.CalculatePdf417Columns(_narrowElement, Width),
                            _pdf417SizeCalculator.CalculatePdf417Rows(_narrowElement, Height),
                            ErrorCorrectionLevel,
                            DisableEci,
                            UseUtf8,
                            NarrowElement);
            }
        }

        /// <inheritdoc/>
        public override bool Validate()
        {
            // Clears any earlier message so that only failures from this pass are shown.
            ErrorMessage = null;
            var columns = _pdf417SizeCalculator.CalculatePdf417Columns(NarrowElement, Width);
            var rows = _pdf417SizeCalculator.CalculatePdf417Rows(NarrowElement, Height);

            if (MaxWidthMm < MinWidthMm || MaxHeightMm < MinHeightMm)
            {
                // At dot size 1 no smaller symbol exists, so a code that does not fit gets its own
                // message instead of the dot size hint.
                if (NarrowElement == 1)
                {
                    ErrorMessage = Resources.BarcodeErrorCodeNotAllowed;
                    return false;
                }
            }

            // taken from http://www.barcode-software.net/developers/api/PDF417Dll/PDF417Dll_UserGuide.pdf - page 8
            if (MaxWidthMm < MinWidthMm || MaxHeightMm < MinHeightMm || columns < 1 || rows < 1)
            {
                ErrorMessage = Resources.BarcodeErrorNarrowElementTooBig;
                return false;
            }

            return base.Validate();
        }

        /// <inheritdoc/>
        public override IBarcodeSettings CreatePreviewSettings()
        {
            // Guid.Empty is passed because the preview settings are not tied to a saved component.
            return _markerSettingsFactory.CreatePdf417SettingsFor(System.Guid.Empty, Width, Height, Properties);
        }
    }
}
