using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Code 128 check character: the start code value plus each symbol value times its position,
    /// modulo 103, written back as a symbol of the same code set.
    /// </summary>
    public abstract class Code128ChecksumCalculatorBase
    {
        private const int Modulo = 103;

        private static readonly IDictionary<char, int> StartCodeValues = new Dictionary<char, int>
        {
            { 'A', 103 },
            { 'B', 104 },
            { 'C', 105 }
        };

        protected string CalculateForCodeset(char codeset, string content)
        {
            var sum = StartCodeValues[codeset];
            var position = 1;

            foreach (var symbol in SplitContent(content))
            {
                sum += position * GetValue(codeset, symbol);
                position++;
            }

            return GetSymbol(codeset, sum % Modulo);
        }

        /// <summary>
        /// One symbol per character; code set C overrides this to pair the digits.
        /// </summary>
        protected virtual IEnumerable<string> SplitContent(string content)
        {
            return content.Select(character => character.ToString());
        }

        private static int GetValue(char codeset, string symbol)
        {
            if (codeset == 'C')
            {
                return int.Parse(symbol);
            }

            var character = symbol[0];
            // In code set A the control characters follow the upper-case range, e.g. NUL is 64.
            if (codeset == 'A' && character < ' ')
            {
                return character + 64;
            }

            return character - ' ';
        }

        private static string GetSymbol(char codeset, int value)
        {
            if (codeset == 'C')
            {
                return value.ToString("00");
            }

            if (codeset == 'A' && value >= 64)
            {
                return ((char)(value - 64)).ToString();
            }

            return ((char)(value + ' ')).ToString();
        }
    }
}
