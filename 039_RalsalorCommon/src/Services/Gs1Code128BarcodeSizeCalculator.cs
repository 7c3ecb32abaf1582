using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models.Barcodes;
using ZXing;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class Gs1Code128BarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private readonly IGs1Code128ContentParser _gs1Code128ContentParser;
        private readonly Code128Writer _writer = new Code128Writer();
        /// <summary>
        /// Quiet-zone margin of 10 and the GS1 format the renderer uses (leading FNC1, code set C
        /// for the digit runs) are passed to the writer, so the returned width already includes
        /// the margins.
        /// </summary>
        private readonly IDictionary<EncodeHintType, object> _hints = new Dictionary<EncodeHintType, object>
        {
            [EncodeHintType.MARGIN] = 10,
            [EncodeHintType.GS1_FORMAT] = true
        };

        public Gs1Code128BarcodeSizeCalculator(IGs1Code128ContentParser gs1Code128ContentParser)
        {
            _gs1Code128ContentParser = gs1Code128ContentParser;
        }

        public override bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Gs1Code128 && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            var content = _gs1Code128ContentParser.Parse(codeValue);
            
            // The parsed GS1 value is encoded; a height of 1 is enough because only the matrix
            // width is read.
            var binaryCode = _writer.encode(content.EncodedValue, BarcodeFormat.CODE_128, 0, 1, _hints);

            return binaryCode.Width;
        }
    }
}
