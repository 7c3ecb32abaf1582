/*
 * Edits QR and Micro QR codes: one square size, quiet zone, error correction level, and ECI/UTF-8
 * flags. Changing the quiet zone, level, size or selected type rebuilds the settings through the
 * factory's builder and re-renders through the base class. The Size property keeps width and
 * height equal. SetInitialSize chooses the largest square that fits. ConfirmBarcode passes a
 * QrCodeDescription to the component settings service, with the code type taken from its barcodeId
 * argument.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using Ralsalor.Core.Factories;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using QRClassLibrary.Modes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class BarcodeQrEditorViewModel : BarcodeImageEditorViewModelBase, IBarcodeQrEditorViewModel, IBarcodeTypeViewModel
    {
        /// <summary>
        /// The two types offered by this editor, in one static list shared by all instances.
        /// </summary>
        private static readonly IList<BarcodeItemViewModel> QrCodes = new List<BarcodeItemViewModel>
        {
            new BarcodeItemViewModel(BarcodeType.QrCode, false),
            new BarcodeItemViewModel(BarcodeType.MicroQrCode, false)
        };

        private readonly IMarkerSettingsFactory _markerSettingsFactory;
        private bool _useUtf8;
        private bool _disableEci;
        private int _selectedBarcodeId;
        private QrCodeErrorCorrectionLevel _qrCodeErrorCorrectionLevel = QrCodeErrorCorrectionLevel.L;
        private int _quietZoneSize = 4;
        private const int MinQrCodeSize = 4;
        private const int MinQrCodeSizeDots = 4;

        public BarcodeQrEditorViewModel(
            IMarkerComponentSettingsService componentSettingsService,
            IBarcodeRenderer[] barcodeRenderers,
            IImageConverter imageConverter,
            IMarkerSettingsFactory markerSettingsFactory,
            IGraphicsFactory<Bitmap> graphicsFactory
            )
            : base(componentSettingsService, barcodeRenderers, QrCodes, imageConverter, graphicsFactory)
        {
            _markerSettingsFactory = markerSettingsFactory;

            // Both minimums are 4 mm.
            MinWidthMm = MinQrCodeSize;
            MinHeightMm = MinQrCodeSize;
            // Sets the field, not the property, so construction triggers no render.
            _selectedBarcodeId = (int)BarcodeType.QrCode;
        }

        public override void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight, int rowIndex, int colIndex, int area, int barcodeId)
        {
            // The code type comes from the barcodeId argument, not from SelectedBarcodeId.
            var qrCodeDescription = new QrCodeDescription(Width, Height, DisableEci, UseUtf8, QuietZoneSize, ErrorCorrectionLevel, InvertColors, AutoSize)
            {
                CodeType = (BarcodeType)barcodeId
            };

            ComponentSettingsService.ChangeCellToQrCode(componentSettings, mediaHeight, rowIndex, colIndex, area, qrCodeDescription);
        }

        /// <summary>
        /// A new list is built on each access.
        /// </summary>
        public static IList<QrCodeErrorCorrectionLevel> ErrorCorrectionLevelsList => new List<QrCodeErrorCorrectionLevel> { QrCodeErrorCorrectionLevel.L, QrCodeErrorCorrectionLevel.M, QrCodeErrorCorrectionLevel.Q, QrCodeErrorCorrectionLevel.H };

        /// <summary>
        /// The ECI and UTF-8 setters notify but do not re-render.
        /// </summary>
        public bool DisableEci
        {
            get { return _disableEci; }
            set
            {
                if (value == _disableEci)
                {
                    return;
                }
                _disableEci = value;
                RaisePropertyChanged(nameof(DisableEci));
            }
        }

        public bool UseUtf8
        {
            get { return _useUtf8; }
            set
            {
                if (value == _useUtf8)
                {
                    return;
                }
                _useUtf8 = value;
                RaisePropertyChanged(nameof(UseUtf8));
            }
        }

        public int QuietZoneSize
        {
            get
            {
                return _quietZoneSize;
            }
            set
            {
                if (value == _quietZoneSize)
                {
                    return;
                }
                _quietZoneSize = value;
                RaisePropertyChanged(nameof(QuietZoneSize));
                // Renders without calling Validate first.
                GenerateQrCodePreviewImage();
            }
        }

        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get
            {
                return _qrCodeErrorCorrectionLevel;
            }
            set
            {
                if (value == _qrCodeErrorCorrectionLevel)
                {
                    return;
                }
                _qrCodeErrorCorrectionLevel = value;
                RaisePropertyChanged(nameof(ErrorCorrectionLevel));
                // ErrorCorrectionLevelTelerik is derived from this value, so it is notified too.
                RaisePropertyChanged(nameof(ErrorCorrectionLevelTelerik));
                GenerateQrCodePreviewImage();
            }
        }

        /// <summary>
        /// The side of the largest square that fits the limits.
        /// </summary>
        public decimal MaxSize => Math.Min(MaxHeightMm, MaxWidthMm);

        public decimal Size
        {
            get
            {
                // Reports the smaller side. For example, 30 × 20 mm reads as 20.
                return Math.Min(HeightMm, WidthMm);
            }
            set
            {
                // Skips only when both sides already match. Otherwise each side goes through its
                // own overridable setter.
                if (value == HeightMm && value == WidthMm)
                {
                    return;
                }
                HeightMm = value;
                WidthMm = value;
                RaisePropertyChanged(nameof(Size));
                GenerateQrCodePreviewImage();
            }
        }

        public override void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm)
        {
            base.SetInitialSize(maxWidthMm, maxHeightMm);

            // A width of 0 is treated as unbounded, so the height decides. Both 0 × 25 and 40 × 25
            // give 25.
            var max = maxWidthMm;
            if (max == 0)
            {
                max = maxHeightMm;
            }
            Size = Math.Min(maxHeightMm, max);
        }

        /// <summary>
        /// A cast by underlying value, so the members of the two enums must line up numerically.
        /// </summary>
        public ErrorCorrectionLevel ErrorCorrectionLevelTelerik => (ErrorCorrectionLevel)ErrorCorrectionLevel;

        public override IBarcodeSettings CreatePreviewSettings()
        {
            return _markerSettingsFactory.NewQrCodeSettingsBuilder()
                .WithId(Guid.Empty)
                .WithCodeType((BarcodeType)SelectedBarcodeId)
                .WithBarcodeWidth(Width)
                .WithBarcodeHeight(Height)
                .WithDisableEci(DisableEci)
                .WithUseUtf8(UseUtf8)
                .WithQuietZone(QuietZoneSize)
                .WithErrorCorrectionLevel(ErrorCorrectionLevel)
                .WithInvertColors(InvertColors)
                .WithAutoSize(AutoSize)
                .Build();
        }

        protected override void OnColorInversion()
        {
            GenerateQrCodePreviewImageOnInvertChange();
        }

        private void GenerateQrCodePreviewImage()
        {
            var barcodeSettings = CreatePreviewSettings();
            GeneratePreviewImage(barcodeSettings);
        }

        /// <summary>
        /// Unlike GenerateQrCodePreviewImage, this validates before rendering.
        /// </summary>
        private void GenerateQrCodePreviewImageOnInvertChange()
        {
            if (!Validate())
            {
                return;
            }

            var barcodeSettings = CreatePreviewSettings();
            GeneratePreviewImage(barcodeSettings);
        }

        public override int SelectedBarcodeId
        {
            get { return _selectedBarcodeId; }
            set
            {
                // There is no equality check, so every assignment re-renders.
                _selectedBarcodeId = value;

                GenerateQrCodePreviewImageOnInvertChange();
            }
        }
    }
}
