/*
 * Describes UPC-E barcodes; the default is six zeros.
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class CodeUpceInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.UPCE; }
        }

        public string DefaultValue
        {
            get { return "000000"; }
        }

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Requires exactly 6 digits. "123456" passes, while "12345" and "12345a" fail.
            return !string.IsNullOrEmpty(text) && text.Length == 6 && text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
