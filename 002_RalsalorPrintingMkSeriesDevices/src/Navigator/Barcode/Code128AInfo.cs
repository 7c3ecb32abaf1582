/*
 * Describes Code 128A barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code128AInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code128A; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts non-empty text whose chars all have codes 0 to 95. Digits, uppercase letters
            // and space pass, but 'a' (97) fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(x => x <= 95);
        }
    }
}
