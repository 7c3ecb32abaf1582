/*
 * Describes Code 93 barcodes with default "0000".
 */
#region

using System.Linq;
using Ralsalor.Core.MarkerComponents;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode
{
    public class Code93Info : IBarcodeInfo
    {
        /// <summary>
        /// Allowed chars beyond the '-' to '9' range and A–Z.
        /// </summary>
        private readonly char[] _specialCharacters = {' ', '$', '%', '+'};

        public BarcodeType BarcodeType
        {
            get { return BarcodeType.Code93; }
        }

        public string DefaultValue
        {
            get { return "0000"; }
        }


        public bool CheckValue(string text, IBarcodeSettings settings)
        {
            // The range '-' to '9' covers '-', '.', '/' and the digits. "X-9/1" passes, while "x"
            // fails because lowercase is rejected.
            return !string.IsNullOrEmpty(text) && text.ToCharArray().All(
                x => _specialCharacters.Contains(x) || x >= '-' && x <= '9' ||
                     IsUpperCaseLetter(x));
        }

        /// <summary>
        /// Only ASCII A–Z count; accented capitals fail.
        /// </summary>
        private static bool IsUpperCaseLetter(char x)
        {
            return x >= 'A' && x <= 'Z';
        }
    }
}
