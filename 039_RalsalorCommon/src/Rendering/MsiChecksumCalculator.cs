/*
 * Computes the single mod-10 check digit for MSI content and returns it as a string, and claims
 * support only for the CodeMsi type. Starting at the rightmost digit, every other digit is
 * doubled, and a doubled value above 9 is reduced by 9.
 */
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class MsiChecksumCalculator : IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.CodeMsi;
        }

        public string Calculate(string content)
        {
            var digits = content.Select(c => c - '0').ToArray();

            var sum = 0;
            var possition = true;
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                if (possition)
                {
                    sum += digits[i] > 4 ? (digits[i] * 2 - 9) : (digits[i] * 2);
                    possition = false;
                }
                else
                {
                    sum += digits[i];
                    possition = true;
                }
            }

            // For "1234": 8 + 3 + 4 + 1 = 16, and 16 % 10 = 6, so the check digit is 4. A sum
            // divisible by 10, including the sum from empty content, gives "0".
            var result = sum % 10;
            if (result > 0) result = 10 - result;

            return result.ToString();
        }
    }
}
