/*
 * Edits a PDF417 barcode. It tracks the narrow element (module width in dots) and the error
 * correction level, and the size calculator turns these into the minimum printable size. Dots
 * convert to millimetres at 12 per mm. SetInitialSize has to run first, because it sets
 * _isCalulatingMinimalSize. Before that flag is set, changes to narrow element, level, width,
 * height or inversion update values but draw no preview. ConfirmBarcode packs the current values
 * into a Pdf417Description and hands it to the component settings service.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using Ralsalor.Core;
using Ralsalor.Core.Factories;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Properties;
using Ralsalor.Printing.GridReliant.Services;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class BarcodePdf417EditorViewModel : BarcodeImageEditorViewModelBase, IBarcodePdf417EditorViewModel, IBarcodeTypeViewModel
    {
        /// <summary>
        /// Starting narrow element before SetInitialSize computes the real one.
        /// </summary>
        private const int NarrowElementMinValue = 3;
        private readonly IPdf417StandardSizeCalculator _pdf417SizeCalculator;
        private readonly IMarkerSettingsFactory _markerSettingsFactory;
        private int _narrowElement;
        /// <summary>
        /// The default level is taken from the 0–8 range offered in ErrorCorrectionLevelsList.
        /// </summary>
        private int _errorCorrectionLevel = 2;
        /// <summary>
        /// Stays false until SetInitialSize ends, so setters that run during construction and
        /// initialisation skip rendering.
        /// </summary>
        private bool _isCalulatingMinimalSize;
        private bool _disableEci;
        private bool _useUtf8;

        private static readonly IList<BarcodeItemViewModel> BarcodesPdf417 = new List<BarcodeItemViewModel>
        {
            new BarcodeItemViewModel(BarcodeType.Pdf417, false)
        };

        public BarcodePdf417EditorViewModel(
            IMarkerComponentSettingsService componentSettingsService,
            IPdf417StandardSizeCalculator pdf417SizeCalculator,
            IBarcodeRenderer[] barcodeRenderers,
            IImageConverter imageConverter,
            IMarkerSettingsFactory markerSettingsFactory,
            IGraphicsFactory<Bitmap> graphicsFactory
            )
            : base(componentSettingsService, barcodeRenderers, BarcodesPdf417, imageConverter, graphicsFactory)
        {
            _pdf417SizeCalculator = pdf417SizeCalculator;
            _markerSettingsFactory = markerSettingsFactory;

            // Assigning through the property also computes a minimum size from MaxWidth/MaxHeight.
            // The preview is skipped because the flag is still false.
            NarrowElement = NarrowElementMinValue;
            MinWidthMm = 0;
            MinHeightMm = 0;
        }

        public override void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight, int rowIndex, int colIndex, int area, int barcodeId)
        {
            // barcodeId is ignored because only one type is offered.
            var pdf417Description = new Pdf417Description(Width, Height, Pdf417Properties, InvertColors, AutoSize);

            ComponentSettingsService.ChangeCellToPdf417(componentSettings, mediaHeight, rowIndex, colIndex, area, pdf417Description);
        }

        public override void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm)
        {
            // Converts millimetres to dots, truncating. For example, 25 mm gives 300 dots.
            var maxHeight = (int)(maxHeightMm * 12m);
            var maxWidth = (int)(maxWidthMm * 12m);
            var maxWidthOriginal = maxWidth;

            // A width of 0 means unbounded. The calculator gets 10× the height as its width limit,
            // while sizing uses 4× the height. For example, a height of 240 dots gives 2400 and
            // 960.
            if (maxWidthMm == 0)
            {
                maxWidth = maxHeight * 10;
                maxWidthOriginal = maxHeight * 4;
            }

            // Minimal dimensions at a narrow element of 1. Dividing the available space by them
            // gives the largest module that fits.
            var minHeight = _pdf417SizeCalculator.CalculateMinHeight(1, ErrorCorrectionLevel, maxWidth, maxHeight);
            var minWidth = _pdf417SizeCalculator.CalculateMinWidth(1, ErrorCorrectionLevel, maxWidth, maxHeight);

            var calculatedNarrowElement = 1;
            if (minWidth > 0 && minHeight > 0)
            {
                // Example: 240/60 = 4 and 960/320 = 3, so the narrow element becomes 3. A result
                // of 0 (code too big) falls back to 1.
                var proposedNarrowElement = Math.Min(maxHeight / minHeight, maxWidthOriginal / minWidth);
                calculatedNarrowElement = proposedNarrowElement > 0 ? proposedNarrowElement : 1;
            }

            // Sets the field directly to bypass the setter, which would recompute limits from
            // MaxWidth/MaxHeight and render. The change notification is raised by hand instead.
            _narrowElement = calculatedNarrowElement;
            RaisePropertyChanged(nameof(NarrowElement));

            SetMinimumSize(maxWidthOriginal, maxHeight);

            base.SetInitialSize(maxWidthMm, maxHeightMm);

            // Enabled only after base initialisation, so only the following call renders.
            _isCalulatingMinimalSize = true;
            GeneratePreviewImageWithMinimalSize();
        }

        public int NarrowElement
        {
            get
            {
                return _narrowElement;
            }
            set
            {
                // Unchanged values skip the recalculation and the render.
                if (value == _narrowElement)
                {
                    return;
                }

                _narrowElement = value;
                RaisePropertyChanged(nameof(NarrowElement));

                SetMinimumSize(MaxWidth, MaxHeight);

                GeneratePreviewImageWithMinimalSize();
            }
        }

        private void SetMinimumSize(int maxWidth, int maxHeight)
        {
            // The calculator works in dots, and dividing by 12 gives mm. For example, 300 dots
            // gives 25 mm.
            MinWidthMm = _pdf417SizeCalculator.CalculateMinWidth(_narrowElement, ErrorCorrectionLevel, maxWidth, maxHeight) / 12m;
            MinHeightMm = _pdf417SizeCalculator.CalculateMinHeight(_narrowElement, ErrorCorrectionLevel, maxWidth, maxHeight) / 12m;
        }

        public override decimal WidthMm
        {
            get
            {
                return base.WidthMm;
            }
            set
            {
                // The base setter runs first so that the preview uses the new width.
                base.WidthMm = value;

                GeneratePreviewImageWithMinimalSize();
            }
        }

        public override decimal HeightMm
        {
            get
            {
                return base.HeightMm;
            }
            set
            {
                base.HeightMm = value;

                GeneratePreviewImageWithMinimalSize();
            }
        }

        public int ErrorCorrectionLevel
        {
            get
            {
                return _errorCorrectionLevel;
            }
            set
            {
                if (value == _errorCorrectionLevel)
                {
                    return;
                }

                _errorCorrectionLevel = value;
                RaisePropertyChanged(nameof(ErrorCorrectionLevel));

                SetMinimumSize(MaxWidth, MaxHeight);

                GeneratePreviewImageWithMinimalSize();
            }
        }

        private void GeneratePreviewImageWithMinimalSize()
        {
            // Validate also sets ErrorMessage, so a failed check leaves the message for the view.
            if (!_isCalulatingMinimalSize || !Validate())
            {
                return;
            }

            var barcodeSettings = CreatePreviewSettings();
            GeneratePreviewImage(barcodeSettings);
        }

        /// <summary>
        /// DisableEci and UseUtf8 raise no notification and do not re-render. Their values are read
        /// at the next preview or confirm.
        /// </summary>
        public bool DisableEci
        {
            get
            {
                return _disableEci;
            }
            set
            {
                _disableEci = value;
            }
        }

        public bool UseUtf8
        {
            get { return _useUtf8; }
            set { _useUtf8 = value; }
        }

        /// <summary>
        /// A new array is returned on each access.
        /// </summary>
        public static int[] ErrorCorrectionLevelsList => new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8 };

        /// <summary>
        /// Columns and rows come from the current dot Width/Height and the narrow element, and are
        /// recomputed on every read.
        /// </summary>
        private Pdf417Properties Pdf417Properties => new Pdf417Properties(
            _pdf417SizeCalculator.CalculateColumnsCount(Width, _narrowElement),
            _pdf417SizeCalculator.CalculateRowsCount(Height, _narrowElement),
            ErrorCorrectionLevel, DisableEci, UseUtf8, NarrowElement, AutoSize);

        public override bool Validate()
        {
            // Cleared first so that a passing check leaves no stale message.
            ErrorMessage = null;

            var columnsCount = _pdf417SizeCalculator.CalculateColumnsCount(Width, NarrowElement);
            var rowsCount = _pdf417SizeCalculator.CalculateRowsCount(Height, NarrowElement);

            // If the code cannot fit even at a narrow element of 1, a smaller module cannot help,
            // so a different message is reported.
            if (MaxWidthMm < MinWidthMm || MaxHeightMm < MinHeightMm)
            {
                if (NarrowElement == 1)
                {
                    ErrorMessage = Resources.BarcodeErrorCodeNotAllowed;
                    return(false);
                }
            }

            // Zero columns or rows also means the area is too small at this narrow element.
            if (MaxWidthMm < MinWidthMm || MaxHeightMm < MinHeightMm || columnsCount < 1 || rowsCount < 1)
            {
                ErrorMessage = Resources.BarcodeErrorNarrowElementTooBig;
                return false;
            }

            return base.Validate();
        }

        public override IBarcodeSettings CreatePreviewSettings()
        {
            // The preview settings use Guid.Empty because they are not tied to a stored component.
            return _markerSettingsFactory.CreatePdf417SettingsFor(Guid.Empty, Width, Height, Pdf417Properties, InvertColors);
        }

        protected override void OnColorInversion()
        {
            GeneratePreviewImageWithMinimalSize();
        }
    }
}
