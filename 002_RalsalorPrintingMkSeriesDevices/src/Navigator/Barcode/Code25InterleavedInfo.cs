/*
 * Describes interleaved 2 of 5 barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code25InterleavedInfo : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code25Interleaved; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Accepts non-empty digit-only text of any length, odd lengths included. "123" passes
            // and "12 3" fails.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
