/*
 * Counts Code 93 modules, for plain and extended types, by encoding the content with ZXing's
 * Code93Writer and adding 10 quiet modules on each side.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class Code93BarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private readonly Code93Writer _writer = new Code93Writer();

        public override bool IsSupported(IBarcodeSettings settings)
        {
            return (settings.CodeType == BarcodeType.Code93 ||
                   settings.CodeType == BarcodeType.Code93Extended) && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            string barcodeContent = codeValue;
            if (!doNotRenderChecksum)
            {
                // Appending one character makes the encoded length include a checksum character
                // when one is rendered.
                barcodeContent += "A";
            }

            bool[] encode = _writer.encode(barcodeContent);

            // For example, a 100-module encoding gives 120.
            return QuietSpaceBarsCount + encode.Length + QuietSpaceBarsCount;
        }
    }
}
