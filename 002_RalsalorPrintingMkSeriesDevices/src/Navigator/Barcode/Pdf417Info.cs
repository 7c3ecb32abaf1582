/*
 * Describes PDF417 barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Pdf417Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.PDF417; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            var pdf417Settings = settings as IPdf417Settings;
            // Non-empty text passes if every char is at most 255. It also passes with any chars
            // when the settings are IPdf417Settings with UseUtf8. With null or other settings, "€"
            // fails.
            return !string.IsNullOrEmpty(text) && (text.ToCharArray().All(x => x <= 255) || pdf417Settings != null && pdf417Settings.UseUtf8);
        }
    }
}
