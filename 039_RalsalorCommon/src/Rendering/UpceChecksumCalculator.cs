/*
 * Computes a UPC-E check digit by expanding the code into an eleven-digit UPC-A form and then
 * applying the UPC-A weighting to it.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class UpceChecksumCalculator : IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.CodeUpce;
        }

        public string Calculate(string content)
        {
            // The expanded string is read at indices 0 to 10 with the same weights as the UPC-A
            // calculator.
            var noneCheckDigit = ConvertToUpca(content);
            var total1 = noneCheckDigit[9] + noneCheckDigit[7] + noneCheckDigit[5] + noneCheckDigit[3] + noneCheckDigit[1] - 48 * 5;
            var total2 = noneCheckDigit[10] + noneCheckDigit[8] + noneCheckDigit[6] + noneCheckDigit[4] + noneCheckDigit[2] + noneCheckDigit[0] - 48 * 6;

            var result = (char)(((10 - ((3 * total2 + total1) % 10)) % 10) + 48);

            return result.ToString();
        }

        /// <summary>
        /// Keeps the first three characters and fills the rest with zeros, then uses the seventh
        /// character to decide where the remaining digits go; content shorter than seven characters
        /// throws.
        /// </summary>
        private string ConvertToUpca(string upce)
        {
            char[] result = { upce[0], upce[1], upce[2], '0', '0', '0', '0', '0', '0', '0', '0' };

            // The four branches cover every character value. For example, 0123453 ends in 3, so
            // its digits 3, 4 and 5 go to indices 3, 9 and 10, giving 01230000045.
            if (upce[6] <= '2')
            {
                result[3] = upce[6];
                result[8] = upce[3];
                result[9] = upce[4];
                result[10] = upce[5];
            }
            else if (upce[6] == '3')
            {
                result[3] = upce[3];
                result[9] = upce[4];
                result[10] = upce[5];
            }
            else if (upce[6] == '4')
            {
                result[3] = upce[3];
                result[4] = upce[4];
                result[10] = upce[5];
            }
            else if (upce[6] >= '5')
            {
                result[3] = upce[3];
                result[4] = upce[4];
                result[5] = upce[5];
                result[10] = upce[6];
            }

            return new string(result);
        }
    }
}
