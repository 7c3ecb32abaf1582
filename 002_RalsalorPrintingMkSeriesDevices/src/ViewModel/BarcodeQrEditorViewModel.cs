/*
 * Edits a QR code cell, keeping width and height equal through Size so the symbol stays square.
 * Size, quiet zone and error correction changes redraw the preview at once via
 * GeneratePreviewImage. No validation result gates that redraw, so a failed render just keeps the
 * previous image. The ECI and UTF-8 flags only notify; they take effect on the next redraw or on
 * confirm. SetInitialSize applies the base limits, then squares the size to the smaller side.
 * ConfirmBarcode packs the size in dots with all QR options into the cell description.
 */
namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System;
    using System.Collections.Generic;
    using Ralsalor.Core.Factories;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;
    using Ralsalor.Printing.MkSeriesDevices.Services;
    using QRClassLibrary.Modes;

    public class BarcodeQrEditorViewModel : BarcodeEditorViewModelBase, IBarcodeQrEditorViewModel
    {
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        /// <summary>
        /// Only QR is offered, so the base BarcodeTypes list has one entry.
        /// </summary>
        private static readonly IList<BarcodeItemViewModel> SupportedBarcodeTypes = new List<BarcodeItemViewModel>
        {
            new BarcodeItemViewModel(BarcodeType.QRCODE, BarcodeType.QRCODE.ToString())
        };

        /// <summary>
        /// Defaults: low error correction, a quiet zone of 4, and both flags off.
        /// </summary>
        private QrCodeErrorCorrectionLevel _errorCorrectionLevel = QrCodeErrorCorrectionLevel.Low;

        private bool _useUtf8;
        private bool _disableEci;
        private int _quietZoneSize = 4;

        /// <summary>
        /// Minimum side of 4 mm, or 48 dots, checked by the base Validate.
        /// </summary>
        private const int MinimumWidth = 4;
        private const int MinimumHeight = 4;

        public BarcodeQrEditorViewModel(
            IMarkerComponentSettingsService componentSettingsService, 
            IBarcodeRenderer[] barcodeRenderers,
            IImageConverter imageConverter, 
            IMarkerSettingsFactory markerSettingsFactory)
            : base(componentSettingsService, barcodeRenderers, MinimumWidth,  MinimumHeight, SupportedBarcodeTypes, imageConverter)
        {
            _markerSettingsFactory = markerSettingsFactory;
        }

        /// <summary>
        /// Width and Height here are dot counts. Every QR option is passed as currently set.
        /// </summary>
        public override void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight, int rowIndex, int colIndex, int area,
            int barcodeId)
        {
            var qrCodeDescription = new QrCodeDescription(Width, Height, DisableEci, UseUtf8, QuietZoneSize, ErrorCorrectionLevel);

            ComponentSettingsService.ChangeCellToQrCode(componentSettings, mediaHeight, rowIndex, colIndex, area, qrCodeDescription);
        }

        /// <summary>
        /// Builds a new list on each read, in the order Low, Quartile, Medium, High.
        /// </summary>
        public static IList<QrCodeErrorCorrectionLevel> ErrorCorrectionLevelsList
        {
            get
            {
                return new List<QrCodeErrorCorrectionLevel>
                {
                    QrCodeErrorCorrectionLevel.Low,
                    QrCodeErrorCorrectionLevel.Quartile,
                    QrCodeErrorCorrectionLevel.Medium,
                    QrCodeErrorCorrectionLevel.High
                };
            }
        }

        /// <summary>
        /// Changes only notify. The preview is not redrawn until a size, quiet zone or level
        /// change.
        /// </summary>
        public bool DisableEci
        {
            get { return _disableEci; }
            set
            {
                if (value == _disableEci)
                    return;

                _disableEci = value;
                RaisePropertyChanged(() => DisableEci);
            }
        }

        public bool UseUtf8
        {
            get { return _useUtf8; }
            set
            {
                if (value == _useUtf8)
                    return;

                _useUtf8 = value;
                RaisePropertyChanged(() => UseUtf8);
            }
        }

        /// <summary>
        /// Redraws at once, and the failure result of GeneratePreviewImage is ignored, so a failed
        /// render just keeps the old image.
        /// </summary>
        public int QuietZoneSize
        {
            get { return _quietZoneSize; }
            set
            {
                if (value == _quietZoneSize)
                    return;

                _quietZoneSize = value;
                RaisePropertyChanged(() => QuietZoneSize);

                GeneratePreviewImage(CreatePreviewSettings());
            }
        }

        /// <summary>
        /// Also notifies the converted property below, which is derived from this one and has no
        /// setter.
        /// </summary>
        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get { return _errorCorrectionLevel; }
            set
            {
                if (value == _errorCorrectionLevel)
                    return;

                _errorCorrectionLevel = value;
                RaisePropertyChanged(() => ErrorCorrectionLevel);
                RaisePropertyChanged(() => ErrorCorrectionLevelTelerik);

                GeneratePreviewImage(CreatePreviewSettings());
            }
        }

        /// <summary>
        /// Upper bound for Size. A square must fit both limits, so 30×20 mm gives 20.
        /// </summary>
        public decimal MaxSize
        {
            get
            {
                return Math.Min(MaxHeightMm, MaxWidthMm);
            }
        }

        /// <summary>
        /// Reads the smaller side. The setter proceeds unless both sides already equal the value:
        /// with 10×40 mm, setting 10 still squares it to 10×10. Each side's setter validates and
        /// notifies on its own before the redraw.
        /// </summary>
        public decimal Size
        {
            get { return Math.Min(HeightMm, WidthMm); }
            set
            {
                if (value == HeightMm && value == WidthMm)
                    return;

                HeightMm = value;
                WidthMm = value;
                RaisePropertyChanged(() => Size);

                GeneratePreviewImage(CreatePreviewSettings());
            }
        }

        /// <summary>
        /// Example: with limits of 30 wide and 20 high, the base gives 30×20 and Size then squares
        /// it to 20×20. With width 0 and height 15, the base starts at 60×15 with a 150 mm limit,
        /// and Size becomes 15.
        /// </summary>
        public override void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm)
        {
            base.SetInitialSize(maxWidthMm, maxHeightMm);

            decimal maxWidth = maxWidthMm;
            if (maxWidth == 0)
                maxWidth = maxHeightMm;

            Size = Math.Min(maxHeightMm, maxWidth);
        }

        /// <summary>
        /// Casts the level by its underlying enum value to the QRClassLibrary.Modes type, so both
        /// enums must keep matching values.
        /// </summary>
        public ErrorCorrectionLevel ErrorCorrectionLevelTelerik
        {
            get { return (ErrorCorrectionLevel)ErrorCorrectionLevel; }
        }

        /// <summary>
        /// Uses the same values that ConfirmBarcode stores, so the preview matches the confirmed
        /// code.
        /// </summary>
        public override IBarcodeSettings CreatePreviewSettings()
        {
            return _markerSettingsFactory.CreateQrCodeSettingsFor(Guid.Empty, Width, Height, DisableEci, UseUtf8, QuietZoneSize, ErrorCorrectionLevel);
        }
    }
}
