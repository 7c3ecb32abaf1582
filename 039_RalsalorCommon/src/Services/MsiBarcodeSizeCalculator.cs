using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class MsiBarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private readonly MSIWriter _writer = new MSIWriter();

        public override bool IsSupported(IBarcodeSettings settings) => settings.CodeType == BarcodeType.CodeMsi && base.IsSupported(settings);

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            var calculationValue = codeValue;
            if (!doNotRenderChecksum)
            {
                // The appended digit makes the writer encode a checksum position without altering
                // the computed check digit.
                calculationValue += "0"; // Add a checksum value that doesn't influence the algorithm which calculates the barcode checksum, but forces the barcode to render it.
            }

            var encodedBarcode = _writer.encode(calculationValue);

            // The writer's pattern length is padded by ten modules of quiet zone on each side.
            return 10 /*QuietZone*/ + encodedBarcode.Length + 10 /*QuietZone*/;
        }
    }
}
