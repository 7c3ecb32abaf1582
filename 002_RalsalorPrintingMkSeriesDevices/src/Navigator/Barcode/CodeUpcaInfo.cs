/*
 * Describes UPC-A barcodes; the default is twelve zeros.
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class CodeUpcaInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.UPCA; }
        }

        public string DefaultValue
        {
            get { return "000000000000"; }
        }

        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Requires exactly 12 digits. An 11-digit or 13-digit string fails, as does one with
            // any non-digit.
            return !string.IsNullOrEmpty(text) && text.Length == 12 && text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
