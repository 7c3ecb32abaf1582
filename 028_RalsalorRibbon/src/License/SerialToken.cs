/*
 * Masked-input rule for the '$' token that accepts only characters found in a fixed set.
 */
using System.Linq;
using Telerik.Windows.Controls.MaskedInput.Tokens;

namespace Ralsalor.Ribbon.License
{
    public class SerialToken : ITokenValidationRule
    {
        public bool IsRequired => true;

        public bool IsValid(char character) => ValidChars.Contains(character);

        public char Token => '$';

        public TokenTypes Type => TokenTypes.AlphaNumeric;

        public string ValidChars => _validChars;

        /// <summary>
        /// The set joins a helper string, the ten digits and one character from a code point.
        /// IsValid searches it with a linear Contains.
        /// </summary>
        private readonly string _validChars
            = FontNameHelper.EansnetOcr15Pt + "0123456789" + char.ConvertFromUtf32(0X24);
    }
}
