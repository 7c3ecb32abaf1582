/*
 * Describes QR Code barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class QrCodeInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.QRCode; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            var qrCodeSettings = settings as IQrCodeSettings;
            // Non-empty text passes if every char is at most 255. It also passes with any chars
            // when the settings are IQrCodeSettings with UseUtf8. With null or other settings, "€"
            // fails.
            return !string.IsNullOrEmpty(text) && (text.ToCharArray().All(x => x <= 255) || qrCodeSettings != null && qrCodeSettings.UseUtf8);
        }
    }
}
