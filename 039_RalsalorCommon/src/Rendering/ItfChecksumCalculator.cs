/*
 * Computes the Interleaved 2 of 5 check digit from the content's digits and returns it as a
 * one-character string.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class ItfChecksumCalculator : IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code25Interleaved;
        }

        public string Calculate(string content)
        {
            List<int> digits = content.Select(c => c - '0').ToList();
            int digitsSum = 0;
            // Weights alternate between 3 and 1, and the rightmost digit always gets 3: an odd
            // count starts at 3, an even one at 1. Example: 1234567 sums to 60, giving 0. Empty
            // content also gives 0.
            bool multiplicationFlag = digits.Count % 2 != 0;
            foreach (var digit in digits)
            {
                digitsSum += digit * (multiplicationFlag ? 3 : 1);
                multiplicationFlag = !multiplicationFlag;
            }

            var checksum = digitsSum % 10;
            if (checksum > 0)
            {
                checksum = 10 - checksum;
            }

            return checksum.ToString();
        }
    }
}
