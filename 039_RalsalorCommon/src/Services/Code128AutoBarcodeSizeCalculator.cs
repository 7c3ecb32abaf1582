/*
 * Counts Code 128 modules with the code set chosen automatically, by encoding with ZXing's
 * Code128Writer and reading the matrix width. It supports only the plain Code128 type, so it does
 * not overlap the set-specific calculators. The checksum flag is ignored.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing;
using ZXing.OneD;

namespace Ralsalor.Common.Services
{
    public class Code128AutoBarcodeSizeCalculator : BarcodeSizeCalculatorBase, IBarcodeSizeCalculator
    {
        private readonly Code128Writer _writer = new Code128Writer();

        /// <summary>
        /// Only a margin is set, so no code set is forced.
        /// </summary>
        private readonly Dictionary<EncodeHintType, object> _hints =
            new Dictionary<EncodeHintType, object>
            {
                {EncodeHintType.MARGIN, QuietSpaceBarsCount}
            };

        public override bool IsSupported(IBarcodeSettings settings)
        {
            return settings.CodeType == BarcodeType.Code128 && base.IsSupported(settings);
        }

        protected override int GetBarsQuantity(string codeValue, bool doNotRenderChecksum)
        {
            // A width of 0 gives the minimum-width matrix, one pixel per module including the
            // margin.
            var barcode = _writer.encode(codeValue, BarcodeFormat.CODE_128, 0, 1, _hints);

            return barcode.Width;
        }
    }
}
