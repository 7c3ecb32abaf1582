/*
 * Expands full ASCII text into base Code 93 characters plus four shift letters, so that the
 * inherited Calculate computes both check characters over the symbols the encoder writes. Range
 * tests in ascending order map each character to one or two symbols, and IsSupported limits this
 * class to the extended code type.
 */
using System.Text;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Full ASCII Code 93: the checks are taken over the shift pairs each ASCII character is written
    /// with, e.g. 'a' counts as (+)A.
    /// </summary>
    public class Code93ExtendedChecksumCalculator : Code93ChecksumCalculator
    {
        public override bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code93Extended;
        }

        /// <summary>
        /// Shift characters are written as a ($), b (%), c (/) and d (+).
        /// </summary>
        protected override string ToSymbols(string content)
        {
            // No character yields more than two symbols.
            var symbols = new StringBuilder(content.Length * 2);

            foreach (var character in content)
            {
                if (character == 0)
                {
                    symbols.Append("bU");
                }
                else if (character <= 26)
                {
                    // In the base Alphabet, a, b, c and d have the values 43 to 46, so control
                    // codes 1 to 26 become a shift worth 43 followed by A to Z.
                    symbols.Append('a').Append((char)('A' + character - 1));
                }
                else if (character <= 31)
                {
                    symbols.Append('b').Append((char)('A' + character - 27));
                }
                else if (character == ' ' || character == '$' || character == '%' || character == '+')
                {
                    // Unlike in Code 39 extended, these four are base characters here, so each
                    // stays a single symbol.
                    symbols.Append(character);
                }
                else if (character <= ',')
                {
                    // ! " # & ' ( ) * , become (/)A to (/)L.
                    symbols.Append('c').Append((char)('A' + character - '!'));
                }
                else if (character <= '9')
                {
                    // '-', '.' and '/' (45 to 47) also reach this branch and stay single, because
                    // they are base characters.
                    symbols.Append(character);
                }
                else if (character == ':')
                {
                    symbols.Append("cZ");
                }
                else if (character <= '?')
                {
                    symbols.Append('b').Append((char)('F' + character - ';'));
                }
                else if (character == '@')
                {
                    symbols.Append("bV");
                }
                else if (character <= 'Z')
                {
                    symbols.Append(character);
                }
                else if (character <= '_')
                {
                    // '[' to '_' become bK to bO.
                    symbols.Append('b').Append((char)('K' + character - '['));
                }
                else if (character == '`')
                {
                    symbols.Append("bW");
                }
                else if (character <= 'z')
                {
                    symbols.Append('d').Append((char)('A' + character - 'a'));
                }
                else
                {
                    // '{' through DEL become bP to bT.
                    symbols.Append('b').Append((char)('P' + character - '{'));
                }
            }

            return symbols.ToString();
        }
    }
}
