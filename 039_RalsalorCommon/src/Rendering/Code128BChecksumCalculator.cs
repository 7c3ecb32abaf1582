/*
 * Handles Code 128 set B checksums: it claims only Code128B settings and passes the content to the
 * base calculation with code set 'B'.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class Code128BChecksumCalculator : Code128ChecksumCalculatorBase, IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.Code128B;
        }

        public string Calculate(string content)
        {
            return CalculateForCodeset('B', content);
        }
    }
}
