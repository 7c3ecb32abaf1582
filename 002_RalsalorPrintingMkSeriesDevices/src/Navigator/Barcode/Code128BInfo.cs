/*
 * Describes Code 128B barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code128BInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code128B; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts non-empty text whose chars all have codes 32 to 127. Lowercase passes; a tab
            // (9) or 'é' (233) fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(x => x >= 32 && x <= 127);
        }
    }
}
