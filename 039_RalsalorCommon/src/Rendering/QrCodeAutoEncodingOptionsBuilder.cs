/*
 * Builds ZXing QR encoding options for QR settings whose Version is 0. It leaves the symbol
 * version unset, so ZXing picks one large enough for the content. Size, quiet zone, ECI flag and
 * error correction come straight from the settings, with error correction mapped through a
 * dictionary of the four QR levels; a level outside it makes the lookup throw.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace Ralsalor.Common.Rendering
{
    public class QrCodeAutoEncodingOptionsBuilder : IEncodingOptionsBuilder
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
            return settings is IQrCodeSettings qrSettings && qrSettings.CodeType == BarcodeType.QrCode && qrSettings.Version == 0;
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
            };

            // Without UseUtf8 no character set is assigned, so ZXing's default encoding applies.
            if (qrCodeSettings.UseUtf8)
            {
                options.CharacterSet = "UTF-8";
            }

            return options;
        }
    }
}
