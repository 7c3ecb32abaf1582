/*
 * Describes Code 11 barcodes: default "0000", and a check that accepts only digits and hyphens.
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code11Info : IBarcodeInfo
    {
        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code11; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // "12-34" passes, while "12a" and the empty string fail. The settings are not used.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(x => x == '-' || (x >= '0' && x <= '9'));
        }
    }
}
