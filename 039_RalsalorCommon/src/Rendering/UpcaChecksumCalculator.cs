/*
 * Computes the UPC-A check digit from the first eleven digit characters of the content.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    public class UpcaChecksumCalculator : IBarcodeChecksumCalculator
    {
        public bool IsSupported(IBarcodeSettings barcodeSettings)
        {
            return barcodeSettings.CodeType == BarcodeType.CodeUpca;
        }

        public string Calculate(string content)
        {
            var total1 = content[9] + content[7] + content[5] + content[3] + content[1] - 48 * 5;
            var total2 = content[10] + content[8] + content[6] + content[4] + content[2] + content[0] - 48 * 6;
            // Each character minus 48 is its digit value; for 03600029145, 3 * 14 + 16 = 58, so
            // (10 - 8) % 10 gives 2, and the outer % 10 turns a result of 10 into 0.
            var result = (char)(((10 - ((3 * total2 + total1) % 10)) % 10) + 48);

            return result.ToString();
        }
    }
}
