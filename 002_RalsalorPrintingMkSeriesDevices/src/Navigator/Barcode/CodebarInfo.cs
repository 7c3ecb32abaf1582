/*
 * Describes Codebar barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class CodebarInfo : IBarcodeInfo
    {
        /// <summary>
        /// Punctuation accepted besides the digits.
        /// </summary>
        private readonly char[] _specialCharacters = {':', '/', '.', '+', '-', '$'};

        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Codebar; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // Digits and the listed punctuation pass, such as "12:34/5.6". Any letter fails, so
            // "A123B" is rejected.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(
                x => _specialCharacters.Contains(x) || (x >= '0' && x <= '9'));
        }
    }
}
