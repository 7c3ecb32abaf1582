/*
 * Rewrites full ASCII text into base Code 39 characters so that the inherited Calculate sums the
 * pairs a scanner actually reads. IsSupported ties this class to the extended code type. A chain
 * of range tests maps each input character to one or two symbols.
 */
using System.Text;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Full ASCII Code 39: the check is taken over the character pairs each ASCII character is
    /// written with, e.g. 'a' counts as "+A".
    /// </summary>
    public class Code39ExtendedChecksumCalculator : Code39ChecksumCalculator
    {
        public override bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code39Extended;
        }

        /// <summary>
        /// The branches test rising upper bounds, so each one relies on the earlier branches having
        /// taken every lower value, and reordering them sends characters into the wrong range.
        /// Example: '&lt;' (60) fails the ':' test and lands in the '?' branch as %G.
        /// </summary>
        protected override string ToSymbols(string content)
        {
            // Every character yields at most two symbols, so twice the length is enough capacity.
            var symbols = new StringBuilder(content.Length * 2);

            foreach (var character in content)
            {
                if (character == 0)
                {
                    symbols.Append("%U");
                }
                else if (character <= 26)
                {
                    // Control codes 1 to 26 become $A to $Z; for example, 2 becomes $B.
                    symbols.Append('$').Append((char)('A' + character - 1));
                }
                else if (character <= 31)
                {
                    // Codes 27 to 31 become %A to %E.
                    symbols.Append('%').Append((char)('A' + character - 27));
                }
                else if (character == ' ' || character == '-' || character == '.')
                {
                    // These three are in the base alphabet and would otherwise fall into the
                    // /-pair range.
                    symbols.Append(character);
                }
                else if (character <= '/')
                {
                    // ! " # $ % & ' ( ) * + , and / become /A to /O.
                    symbols.Append('/').Append((char)('A' + character - '!'));
                }
                else if (character <= '9')
                {
                    symbols.Append(character);
                }
                else if (character == ':')
                {
                    symbols.Append("/Z");
                }
                else if (character <= '?')
                {
                    // ';' to '?' become %F to %J; for example, '<' becomes %G.
                    symbols.Append('%').Append((char)('F' + character - ';'));
                }
                else if (character == '@')
                {
                    symbols.Append("%V");
                }
                else if (character <= 'Z')
                {
                    symbols.Append(character);
                }
                else if (character <= '_')
                {
                    // '[' to '_' become %K to %O.
                    symbols.Append('%').Append((char)('K' + character - '['));
                }
                else if (character == '`')
                {
                    symbols.Append("%W");
                }
                else if (character <= 'z')
                {
                    // Lower-case letters become +A to +Z; for example, 'b' becomes +B.
                    symbols.Append('+').Append((char)('A' + character - 'a'));
                }
                else
                {
                    // { | } ~ and DEL become %P to %T.
                    symbols.Append('%').Append((char)('P' + character - '{'));
                }
            }

            return symbols.ToString();
        }
    }
}
