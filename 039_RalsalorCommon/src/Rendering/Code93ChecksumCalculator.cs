using System.Text;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// The two Code 93 check characters C and K that the encoder adds to every code; returned for
    /// the human-readable text.
    /// </summary>
    public class Code93ChecksumCalculator : IBarcodeChecksumCalculator
    {
        /// <summary>
        /// The last four stand for the shift characters ($), (%), (/) and (+).
        /// </summary>
        protected const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%abcd";

        private const int CheckCWeightLimit = 20;
        private const int CheckKWeightLimit = 15;

        public virtual bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code93;
        }

        /// <summary>
        /// For "TEST93" the check characters are "+6".
        /// </summary>
        public string Calculate(string content)
        {
            var symbols = new StringBuilder(ToSymbols(content));
            var checkC = CalculateCheckCharacter(symbols.ToString(), CheckCWeightLimit);
            symbols.Append(checkC);
            var checkK = CalculateCheckCharacter(symbols.ToString(), CheckKWeightLimit);

            return new string(new[] { checkC, checkK });
        }

        /// <summary>
        /// The characters the code is built from; for plain Code 93 the content itself.
        /// </summary>
        protected virtual string ToSymbols(string content)
        {
            return content;
        }

        /// <summary>
        /// Weights run 1, 2, 3... from the right and start again at 1 after the limit; the sum is
        /// taken modulo 47.
        /// </summary>
        private static char CalculateCheckCharacter(string symbols, int weightLimit)
        {
            var sum = 0;
            var weight = 1;

            for (var i = symbols.Length - 1; i >= 0; i--)
            {
                sum += Alphabet.IndexOf(symbols[i]) * weight;
                weight = weight == weightLimit ? 1 : weight + 1;
            }

            return Alphabet[sum % Alphabet.Length];
        }
    }
}
