/*
 * Describes POSTNET barcodes; the default is five zeros.
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class PostnetInfo : IBarcodeInfo
    {
        /// <summary>
        /// The only digit counts accepted.
        /// </summary>
        private readonly int[] _possibleLengths = {5, 6, 9, 11};

        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Postnet; }
        }

        public string DefaultValue
        {
            get { return "00000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Requires all digits and a length of 5, 6, 9 or 11. "12345" passes; "1234567" fails
            // on length.
            return !string.IsNullOrEmpty(text) && _possibleLengths.Contains(text.Length) &&
                   text.ToCharArray().All(x => x >= '0' && x <= '9');
        }
    }
}
