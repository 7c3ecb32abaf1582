using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Code 39 check character: the sum of the character values modulo 43, written as the
    /// character with that value.
    /// </summary>
    public class Code39ChecksumCalculator : IBarcodeChecksumCalculator
    {
        protected const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        public virtual bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code39;
        }

        /// <summary>
        /// A character outside the alphabet counts as -1; the content is expected to be valid.
        /// </summary>
        public string Calculate(string content)
        {
            var sum = ToSymbols(content).Sum(character => Alphabet.IndexOf(character));

            return Alphabet[sum % Alphabet.Length].ToString();
        }

        /// <summary>
        /// The characters the code is built from; for plain Code 39 the content itself.
        /// </summary>
        protected virtual string ToSymbols(string content)
        {
            return content;
        }
    }
}
