/*
 * Computes the width of an EAN-13 barcode in modules, quiet zones included. Only the first 12
 * characters are encoded, so a shorter value makes Substring throw. An EAN-13 symbol is 95 modules
 * wide, so the result is 10 + 95 + 10 = 115.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class Ean13BarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private const int StandardCodeLength = 12;
        private readonly EAN13Writer _writer = new EAN13Writer();

        public override bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Ean13 && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            var inputValue = codeValue.Substring(0, StandardCodeLength);
            var binaryCode = _writer.encode(inputValue);
            const int standardGreadNumber = 10;
            return standardGreadNumber + binaryCode.Length + standardGreadNumber;
        }
    }
}
