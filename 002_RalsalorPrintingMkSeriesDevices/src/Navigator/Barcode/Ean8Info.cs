/*
 * Describes EAN-8 barcodes; the default is seven zeros.
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Ean8Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.EAN8; }
        }

        public string DefaultValue
        {
            get { return "0000000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Requires exactly 7 digits. An 8-digit string fails, as does any non-digit.
            return !string.IsNullOrEmpty(text) && text.Length == 7 && text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
