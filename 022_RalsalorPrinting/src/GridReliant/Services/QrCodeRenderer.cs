/*
 * Supplies QR code encoding options and renders QR codes to a bitmap. Render builds the options
 * from the settings and passes them, with the content, negative flag and resolution, to the
 * element exporter's PNG export using the QR format. Size comes directly from the configured
 * barcode width and height, the quiet zone becomes the ZXing margin, and the error correction
 * level is translated from the settings' enum.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class QrCodeRenderer : Barcode2DRenderer
    {
        /// <summary>
        /// Only H, L, M and Q are mapped, and any other value throws KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel> errorsCorrection =
            new Dictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel>
            {
                {QrCodeErrorCorrectionLevel.H, ErrorCorrectionLevel.H},
                {QrCodeErrorCorrectionLevel.L, ErrorCorrectionLevel.L},
                {QrCodeErrorCorrectionLevel.M, ErrorCorrectionLevel.M},
                {QrCodeErrorCorrectionLevel.Q, ErrorCorrectionLevel.Q},
            };

        public QrCodeRenderer(I2DBarcodeExporter elementExporter) : base(elementExporter)
        {
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings is IQrCodeSettings;
        }

        public override Bitmap Render(IBarcodeSettings settings, string content, bool isNegative, IResolution resolution)
        {
            var encoder = GetBarCodeEncodingOptions(settings);
            return ElementExporter.ExportToPng(BarcodeFormat.QR_CODE, encoder, content, isNegative, resolution);
        }

        protected override EncodingOptions GetBarCodeEncodingOptions(IBarcodeSettings settings)
        {
            // `as` gives null for settings that are not QR settings, which makes the initializer
            // below throw NullReferenceException.
            var qrSettings = settings as IQrCodeSettings;
            var settingsEncoding = new QrCodeEncodingOptions
            {
                Height = qrSettings.BarcodeHeight,
                Width = qrSettings.BarcodeWidth,
                Margin = qrSettings.QuietZone,
                DisableECI = qrSettings.DisableEci,
                ErrorCorrection = errorsCorrection[qrSettings.ErrorCorrectionLevel],
            };

            // UTF-8 is set only on request; otherwise ZXing's default character set applies.
            if (qrSettings.UseUtf8)
            {
                settingsEncoding.CharacterSet = "UTF-8";
            }

            return settingsEncoding;
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.QR_CODE;
    }
}
