/*
 * Supplies the Code 128 check character for Code128A settings, using the shared base calculation
 * with codeset 'A'.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class Code128AChecksumCalculator : Code128ChecksumCalculatorBase, IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code128A;
        }

        public string Calculate(string content)
        {
            return CalculateForCodeset('A', content);
        }
    }
}
