/*
 * Describes EAN-13 barcodes; the default is twelve zeros.
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Ean13Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.EAN13; }
        }

        public string DefaultValue
        {
            get { return "000000000000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Requires exactly 12 digits. A 13-digit string fails, as does any non-digit.
            return !string.IsNullOrEmpty(text) && text.Length == 12 && text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
