/*
 * Describes extended Code 39 barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code39ExtendedInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code39Extended; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts non-empty text whose chars all have codes up to 255. Lowercase passes, but
            // '€' fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(x => x <= 255);
        }
    }
}
