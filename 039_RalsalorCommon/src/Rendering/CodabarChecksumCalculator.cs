/*
 * Computes the Codabar mod-16 check character. Each character is mapped to a value from 0 to 19 by
 * the table, the values are summed, and the returned character is the one whose value brings the
 * sum up to the next multiple of 16. The reverse table is built once from the forward table in the
 * static constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class CodabarChecksumCalculator : IBarcodeChecksumCalculator
    {
        private static readonly IDictionary<char, int> Charset;
        /// <summary>
        /// Value-to-character lookup, filled from Charset so both tables always agree.
        /// </summary>
        private static readonly IDictionary<int, char> ReversedCharset;

        static CodabarChecksumCalculator()
        {
            Charset = new Dictionary<char, int>
            {
                {'0', 0},
                {'1', 1},
                {'2', 2},
                {'3', 3},
                {'4', 4},
                {'5', 5},
                {'6', 6},
                {'7', 7},
                {'8', 8},
                {'9', 9},
                {'-', 10},
                {'$', 11},
                {':', 12},
                {'/', 13},
                {'.', 14},
                {'+', 15},
                {'A', 16},
                {'B', 17},
                {'C', 18},
                {'D', 19},
            };

            ReversedCharset = new Dictionary<int, char>();

            foreach (var pair in Charset)
            {
                ReversedCharset.Add(pair.Value, pair.Key);
            }
        }

        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Codebar;
        }

        public string Calculate(string content)
        {
            // A character outside the table, such as lowercase 'a', throws KeyNotFoundException.
            var sum = content.Sum(character => Charset[character]);
            // Example: "A1A" sums to 16+1+16 = 33, 33 mod 16 is 1, 16 - 1 gives 15, which maps to
            // '+'.
            var checksum = 16 - sum%16;

            // The final mod 16 turns a result of 16, when the sum is already a multiple of 16,
            // into 0, which gives '0'.
            return ReversedCharset[checksum%16].ToString();
        }
    }
}
