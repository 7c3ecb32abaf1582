/*
 * Builds ZXing QR encoding options for QR settings with a positive Version, as the counterpart of
 * the automatic builder used when Version is 0. The options repeat that builder's size, quiet
 * zone, ECI, error correction and UTF-8 handling. They also set QrVersion, so the symbol uses the
 * requested version instead of one chosen from the content length.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace Ralsalor.Common.Rendering
{
    public class QrCodeSpecificEncodingOptionsBuilder : IEncodingOptionsBuilder
    {
        private readonly IDictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel> _errorCorrectionLevelDictionary =
          new Dictionary<QrCodeErrorCorrectionLevel, ErrorCorrectionLevel>
          {
               { QrCodeErrorCorrectionLevel.H, ErrorCorrectionLevel.H },
               { QrCodeErrorCorrectionLevel.L, ErrorCorrectionLevel.L },
               { QrCodeErrorCorrectionLevel.M, ErrorCorrectionLevel.M },
               { QrCodeErrorCorrectionLevel.Q, ErrorCorrectionLevel.Q },
          };

        public bool IsSupported(IComponentSettings settings)
        {
            // Version > 0 keeps this builder disjoint from the one that accepts Version == 0,
            // which the renderer's Single lookup depends on.
            return settings is IQrCodeSettings qrSettings && qrSettings.CodeType == BarcodeType.QrCode && qrSettings.Version > 0;
        }

        public EncodingOptions BuildFor(IComponentSettings settings)
        {
            var qrCodeSettings = (IQrCodeSettings)settings;

            var options = new QrCodeEncodingOptions
            {
                Height = qrCodeSettings.BarcodeHeight,
                Width = qrCodeSettings.BarcodeWidth,
                Margin = qrCodeSettings.QuietZone,
                DisableECI = qrCodeSettings.DisableEci,
                ErrorCorrection = _errorCorrectionLevelDictionary[qrCodeSettings.ErrorCorrectionLevel],
                QrVersion = qrCodeSettings.Version
            };

            if (qrCodeSettings.UseUtf8)
            {
                options.CharacterSet = "UTF-8";
            }

            return options;
        }
    }
}
