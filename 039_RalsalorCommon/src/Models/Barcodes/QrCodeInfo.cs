using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Linq;

namespace Ralsalor.Common.Models.Barcodes
{
    /// <summary>
    /// Parameters for Qr-code barcode
    /// </summary>
    public class QrCodeInfo : BarcodeInfoBase, IBarcodeInfo
    {
        /// <summary>
        /// QrCodeInfo
        /// </summary>
        public BarcodeType BarcodeType => BarcodeType.QrCode;

        /// <summary>
        /// 0000
        /// </summary>
        public string DefaultValue => "0000";

        /// <summary>
        /// 09AZaz
        /// </summary>
        public string PlaceholderValue => "09AZaz";

        /// <summary>
        /// Check if any of the characters is over byte value
        /// </summary>
        /// <param name="text"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings)
        {
            // Null and empty text both return the no-content fault before any character is
            // examined.
            if (string.IsNullOrEmpty(text))
            {
                return BarcodeValidationResult.NoContentFault;
            }

            var setting = settings as IQrCodeSettings;
            // Text passes when every char is at most 255, or when QR-code UTF-8 is on. Settings of
            // any other type, or null settings, count as UTF-8 off.
            return new BarcodeValidationResult(text.ToCharArray().All(x => x <= 255) || (setting?.UseUtf8 ?? false));
        }
    }
}
