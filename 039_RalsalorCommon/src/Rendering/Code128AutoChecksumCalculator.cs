using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Code 128 check for the automatic code set: C for an even number of digits, A when control
    /// characters are present, B otherwise.
    /// </summary>
    public class Code128AutoChecksumCalculator : Code128ChecksumCalculatorBase, IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code128;
        }

        public string Calculate(string content)
        {
            if (IsCodesetC(content))
            {
                return CalculateForCodeset('C', content);
            }

            return CalculateForCodeset(content.Any(character => character < ' ') ? 'A' : 'B', content);
        }

        protected override IEnumerable<string> SplitContent(string content)
        {
            // Digits are paired only when the whole content goes into code set C.
            if (IsCodesetC(content))
            {
                return Enumerable.Range(0, content.Length / 2).Select(i => content.Substring(i * 2, 2));
            }

            return base.SplitContent(content);
        }

        private static bool IsCodesetC(string content)
        {
            return content.Length > 0 && content.Length % 2 == 0 && content.All(character => character >= '0' && character <= '9');
        }
    }
}
