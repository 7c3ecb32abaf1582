/*
 * Describes MSI barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class CodeMsiInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.CodeMSI; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts non-empty text made only of digits, any length. "7" passes and "7a" fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
