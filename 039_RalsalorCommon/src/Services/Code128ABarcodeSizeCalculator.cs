/*
 * Counts Code 128 modules with code set A forced, by encoding with ZXing's Code128Writer and
 * reading the width of the resulting matrix. The doNotRenderChecksum flag has no effect here.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class Code128ABarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private readonly Code128Writer _writer = new Code128Writer();

        /// <summary>
        /// The MARGIN hint makes the writer add quiet-zone width, so the matrix width already
        /// includes it. FORCE_CODE_SET restricts encoding to set A.
        /// </summary>
        private readonly Dictionary<EncodeHintType, object> _hints =
            new Dictionary<EncodeHintType, object>
            {
                {EncodeHintType.MARGIN, QuietSpaceBarsCount},
                {EncodeHintType.FORCE_CODE_SET, Code128EncodingOptions.Codesets.A}
            };

        public override bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Code128A && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            // A requested width of 0 and a height of 1 let the writer use its minimum width, so
            // Width is the module count at one pixel per module.
            var barcode = _writer.encode(codeValue, BarcodeFormat.CODE_128, 0, 1, _hints);

            return barcode.Width;
        }
    }
}
