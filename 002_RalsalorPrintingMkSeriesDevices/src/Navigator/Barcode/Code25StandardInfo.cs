/*
 * Describes standard 2 of 5 barcodes, reported as BarcodeType.Code25Industrial, with default
 * "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code25StandardInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code25Industrial; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts non-empty text made only of digits, with no length limit. "0042" passes and
            // "4-2" fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
