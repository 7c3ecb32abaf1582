using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class Ean13ChecksumCalculator : IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Ean13;
        }

        /// <summary>
        /// Only the first twelve characters are read; content must hold at least twelve digits.
        /// </summary>
        public string Calculate(string content)
        {
            // Digits at odd indices are weighted by 3. Example: for 400638133393 the sums are
            // 4+0+3+1+3+9=20 and 0+6+8+3+3+3=23, 20+3*23=89, so the check digit is 1.
            var evenSum = 0;
            var oddSum = 0;
            for (var i = 0; i < 12; i++)
            {
                var digit = content[i] - '0';
                if (i % 2 == 0)
                {
                    evenSum += digit;
                }
                else
                {
                    oddSum += digit;
                }
            }

            var checkSum = (10 - (evenSum + 3 * oddSum) % 10) % 10;

            return Convert.ToString(checkSum);
        }
    }
}
