/*
 * Turns QR code component settings into ZXing QR encoding options with GS1 formatting switched on.
 * IsSupported must accept the settings before BuildFor is called, because BuildFor casts to
 * IQrCodeSettings without a check. Only GS1 QR codes with a Version above zero pass, so settings
 * that leave the version at zero are not handled here.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;
using ZXing.Common;
using ZXing.QrCode.Internal;

namespace Ralsalor.Common.Rendering
{
    public class Gs1QrCodeSpecificEncodingOptionsBuilder : IEncodingOptionsBuilder
    {
        public bool IsSupported(IComponentSettings settings)
        {
            return settings is IQrCodeSettings qrCodeSettings
                   && qrCodeSettings.CodeType == BarcodeType.Gs1QrCode
                   && qrCodeSettings.Version > 0;
        }

        public EncodingOptions BuildFor(IComponentSettings settings)
        {
            var qrCodeSettings = (IQrCodeSettings)settings;
            // The error-correction lookup throws KeyNotFoundException for any level other than H,
            // L, M or Q.
            var options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                Height = qrCodeSettings.BarcodeHeight,
                Width = qrCodeSettings.BarcodeWidth,
                Margin = qrCodeSettings.QuietZone,
                DisableECI = qrCodeSettings.DisableEci,
                ErrorCorrection = _errorCorrectionLevelDictionary[qrCodeSettings.ErrorCorrectionLevel],
                QrVersion = qrCodeSettings.Version,
                GS1Format = true
            };
            // Without UseUtf8, CharacterSet stays unset and ZXing's own default applies.
            if (qrCodeSettings.UseUtf8)
            {
                options.CharacterSet = "UTF-8";
            }
            return options;
        }

        private readonly IDictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel> _errorCorrectionLevelDictionary =
            new Dictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel>
            {
                [QrCodeErrorCorrectionLevel.H] = ErrorCorrectionLevel.H,
                [QrCodeErrorCorrectionLevel.L] = ErrorCorrectionLevel.L,
                [QrCodeErrorCorrectionLevel.M] = ErrorCorrectionLevel.M,
                [QrCodeErrorCorrectionLevel.Q] = ErrorCorrectionLevel.Q,
            };
    }
}
