/*
 * Checks the length, content and check-digit rules of the barcode info classes for EAN-13, Codebar
 * and Code 128, and the Code 128 check characters each calculator computes. The same calculator
 * array serves Ean13Info and the direct calculator test.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Common.Rendering;
using Xunit;

namespace Ralsalor.Tests.P039
{
    public class BarcodeInfoTests
    {
        // The info classes pick their calculator out of all registered ones by code type.
        private static readonly IBarcodeChecksumCalculator[] Calculators =
        {
            new Ean8ChecksumCalculator(), new Ean13ChecksumCalculator(), new Code128AutoChecksumCalculator(),
            new Code128BChecksumCalculator(), new Code128CChecksumCalculator()
        };

        /// <summary>
        /// 4006381333931 is a valid EAN-13: weights 1,3,1,3… over the first twelve digits sum to
        /// 89, and (10 − 9) mod 10 = 1 is the last digit. A last digit of 2 fails only the check
        /// digit. Twelve digits pass all three checks, eleven fail the length, and a letter fails
        /// the content.
        /// </summary>
        [Theory]
        [InlineData("4006381333931", true, true, true)]
        [InlineData("400638133393", true, true, true)]
        [InlineData("4006381333932", true, true, false)]
        [InlineData("40063813339", false, true, false)]
        [InlineData("40063813339A1", true, false, false)]
        public void Ean13_ChecksLengthDigitsAndCheckDigit(string text, bool length, bool value, bool checksum)
        {
            var info = new Ean13Info(Calculators);
            var settings = new Barcode1DSettings { CodeType = BarcodeType.Ean13 };

            Assert.Equal(length, info.CheckLength(text));
            Assert.Equal(value, info.CheckValue(text, settings).Success);
            Assert.Equal(checksum, info.CheckChecksum(text, settings));
        }

        [Fact]
        public void Ean13_RejectsEmptyAndNonDigitContentWithTheirErrors()
        {
            var info = new Ean13Info(Calculators);

            // Empty text reports NoContent and a letter among digits reports ValidationFailed;
            // null settings are enough for both cases.
            Assert.Equal(BarcodeErrorType.NoContent, info.CheckValue("", null).ErrorType);
            Assert.Equal(BarcodeErrorType.ValidationFailed, info.CheckValue("12345678901x", null).ErrorType);
        }

        [Theory]
        [InlineData("A0000A", true)]
        [InlineData("1A2", false)]
        public void Codebar_AcceptsStartAndStopLettersOnlyAtTheEnds(string text, bool valid)
        {
            // A0000A has letters only at both ends; 1A2 has one in the middle, which the test
            // expects to fail.
            Assert.Equal(valid, new CodebarInfo().CheckValue(text, null).Success);
        }

        [Theory]
        [InlineData("Wikipedia", true)]
        [InlineData("Ω", false)]
        public void Code128_AcceptsLatin1Only(string text, bool valid)
        {
            // Ω lies outside Latin-1, so the text is rejected.
            Assert.Equal(valid, new Code128Info().CheckValue(text, null).Success);
        }

        /// <summary>
        /// Wikipedia in set B: start 104 plus W·1 + i·2 + … + a·9, with each value being the
        /// character code − 32, sums to 3281; 3281 mod 103 = 88, shown as 'x' (88 + 32). 123456 in
        /// set C: 105 + 12·1 + 34·2 + 56·3 = 353; 353 mod 103 = 44. Automatic mode must give what
        /// the fitting set gives.
        /// </summary>
        [Theory]
        [InlineData(BarcodeType.Code128B, "Wikipedia", "x")]
        [InlineData(BarcodeType.Code128C, "123456", "44")]
        [InlineData(BarcodeType.Code128, "123456", "44")]
        [InlineData(BarcodeType.Code128, "Wikipedia", "x")]
        public void Code128_CheckCharacterFollowsTheCodeSet(BarcodeType codeType, string text, string expected)
        {
            var settings = new Barcode1DSettings { CodeType = codeType };

            // Takes the first calculator that accepts the code type; Find returns null if none
            // does, and Calculate would then throw.
            var calculator = System.Array.Find(Calculators, c => c.IsSupported(settings));

            Assert.Equal(expected, calculator.Calculate(text));
        }
    }
}
