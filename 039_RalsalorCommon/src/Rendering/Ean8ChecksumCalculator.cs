/*
 * Computes the EAN-8 check digit from the first seven characters of content, which must be at
 * least seven characters long: digits at even indexes count three times, the others once, and the
 * result is the digit that brings the total up to a multiple of 10.
 */
using System;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class Ean8ChecksumCalculator : IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Ean8;
        }

        public string Calculate(string content)
        {
            var oddSum = content[0] + content[2] + content[4] + content[6] - 4 * Convert.ToInt32('0');
            var evenSum = content[1] + content[3] + content[5] - 3 * Convert.ToInt32('0');

            // For example, "9638507" gives oddSum 24 and evenSum 14, so 3 * 24 + 14 = 86 and (10 -
            // 6) % 10 = 4; the outer % 10 turns a result of 10 into 0.
            var checkSum = (10 - (3 * oddSum + evenSum) % 10) % 10;

            return char.ConvertFromUtf32(checkSum + Convert.ToInt32('0'));
        }
    }
}
