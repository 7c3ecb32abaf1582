/*
 * Builds ZXing options for GS1 QR codes when no version is set, taking size, quiet zone, ECI flag
 * and error correction from the settings, and setting the UTF-8 character set on request.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace Ralsalor.Common.Rendering
{
    public class Gs1QrCodeAutoEncodingOptionsBuilder : IEncodingOptionsBuilder
    {
        /// <summary>
        /// Maps the settings' error correction levels onto ZXing's; a level missing from this table
        /// makes BuildFor throw KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel> _errorCorrectionLevelDictionary =
            new Dictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel>
            {
                {QrCodeErrorCorrectionLevel.H, ErrorCorrectionLevel.H},
                {QrCodeErrorCorrectionLevel.L, ErrorCorrectionLevel.L},
                {QrCodeErrorCorrectionLevel.M, ErrorCorrectionLevel.M},
                {QrCodeErrorCorrectionLevel.Q, ErrorCorrectionLevel.Q}
            };

        public bool IsSupported(IComponentSettings settings)
        {
            // Applies only to GS1 QR settings with Version 0.
            return settings is IQrCodeSettings dataMatrixSettings &&
                   dataMatrixSettings.CodeType == BarcodeType.Gs1QrCode &&
                   dataMatrixSettings.Version == 0;
        }

        public EncodingOptions BuildFor(IComponentSettings settings)
        {
            var qrCodeSettings = (IQrCodeSettings)settings;

            var qrCodeEncodingOptions = new QrCodeEncodingOptions
            {
                Height = qrCodeSettings.BarcodeHeight,
                Width = qrCodeSettings.BarcodeWidth,
                Margin = qrCodeSettings.QuietZone,
                DisableECI = qrCodeSettings.DisableEci,
                ErrorCorrection = _errorCorrectionLevelDictionary[qrCodeSettings.ErrorCorrectionLevel],
                GS1Format = true
            };

            // The character set is set only when UTF-8 is requested; otherwise ZXing's default is
            // used.
            if (qrCodeSettings.UseUtf8)
            {
                qrCodeEncodingOptions.CharacterSet = "UTF-8";
            }

            return qrCodeEncodingOptions;
        }
    }
}
