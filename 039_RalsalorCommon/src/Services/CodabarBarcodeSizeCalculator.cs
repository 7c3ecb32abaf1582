/*
 * Counts Codabar modules by encoding the content with ZXing's CodaBarWriter and adding a quiet
 * zone on each side.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class CodabarBarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private readonly CodaBarWriter _writer = new CodaBarWriter();

        public override bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Codebar && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            string barcodeContent = codeValue;
            if (!doNotRenderChecksum)
            {
                // When the checksum is rendered, one extra character is inserted after the first,
                // so the encoded length includes it. With content shorter than one character,
                // Insert throws.
                barcodeContent = barcodeContent.Insert(1, "0");
            }

            bool[] code = _writer.encode(barcodeContent);
            
            // For example, a 60-module encoding gives 10 + 60 + 10 = 80.
            return QuietSpaceBarsCount + code.Length + QuietSpaceBarsCount;
        }
    }
}
