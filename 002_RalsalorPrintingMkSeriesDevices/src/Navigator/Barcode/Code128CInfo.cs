/*
 * Describes Code 128C barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code128CInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code128C; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Null or empty text fails before the length check.
            if (string.IsNullOrEmpty(text)) return false;
            var array = text.ToCharArray();
            // The text needs an even number of chars, all digits. "1234" passes; "123" fails on
            // odd length, and "12a4" fails on the letter.
            return array.Length % 2 == 0 && array.All(x => x >= '0' && x <= '9');
        }
    }
}
