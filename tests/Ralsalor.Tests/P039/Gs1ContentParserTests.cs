/*
 * Checks how Gs1ContentParser turns bracketed and raw GS1 text into encoded and bracketed forms,
 * and how it validates application identifiers and their fields.
 */
using Ralsalor.Common.Models.Barcodes;
using Xunit;

namespace Ralsalor.Tests.P039
{
    public class Gs1ContentParserTests
    {
        /// <summary>
        /// Given to the parser as the character it writes where a variable-length field ends before
        /// another identifier.
        /// </summary>
        private const char Fnc1 = 'ñ';

        [Theory]
        [InlineData("(10)ABC123(01)09501101530003", "10ABC123ñ0109501101530003")]
        [InlineData("10ABC123\u001D0109501101530003", "10ABC123ñ0109501101530003")]
        [InlineData("(01)09501101530003(10)ABC123", "010950110153000310ABC123")]
        public void Parse_BracketedAndRawGiveEncodedAndBracketedText(string value, string encoded)
        {
            var content = new Gs1ContentParser().Parse(value, Fnc1);

            Assert.Equal(encoded, content.EncodedValue);
            Assert.Equal(value[0] == '(' ? value : "(10)ABC123(01)09501101530003", content.HumanReadableValue);
        }

        [Theory]
        [InlineData("(4307)DE")]
        [InlineData("(8010)95011015#AB-1/2")]
        public void Validate_AcceptsAlphabeticCountryCodesAndTheCset39Symbols(string value)
        {
            Assert.True(new Gs1ContentParser().Validate(value, Fnc1).Success);
        }

        [Theory]
        [InlineData("(14)123456", null, BarcodeErrorType.ContentFault)]
        [InlineData("14123456", null, BarcodeErrorType.ContentFault)]
        [InlineData("(01)0950110153", "01", BarcodeErrorType.Length)]
        [InlineData("10ABC\u001D", "10", BarcodeErrorType.ContentFault)]
        [InlineData("(8010)9501101.5", "8010", BarcodeErrorType.ContentFault)]
        public void Validate_RejectsUnknownIdentifiersAndBadFields(string value, string identifier, BarcodeErrorType error)
        {
            var result = new Gs1ContentParser().Validate(value, Fnc1);

            Assert.False(result.Success);
            Assert.Equal(identifier, result.ApplicationIdentifier);
            Assert.Equal(error, result.ErrorType);
        }
    }
}
