/*
 * Computes the width of an EAN-8 barcode in modules, margins included. Only the first 7 characters
 * are encoded, and a shorter value makes Substring throw. An EAN-8 symbol is 67 modules, so the
 * result is 10 + 67 + 10 = 87.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class Ean8BarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private const int StandardCodeLength = 7;
        private readonly EAN8Writer _writer = new EAN8Writer();
        
        public override bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Ean8 && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            var inputValue = codeValue.Substring(0, StandardCodeLength);
            var binaryCode = _writer.encode(inputValue);
            const int standardMargin = 10;
            return standardMargin + binaryCode.Length + standardMargin;
        }
    }
}
