/*
 * Supplies the three values the shared EAN renderer base needs for EAN-13: the code type, the
 * expected code length taken from Ean13Info, and the ZXing format. The constructor only passes its
 * services on to the base.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Models.Barcodes;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    public class Ean13BarcodeRenderer : EanBarcodeRendererBase
    {
        public Ean13BarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
            IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
            IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter, barcodeTextRenderers, barcodeChecksumCalculators)
        {
        }

        protected override BarcodeType CodeType => BarcodeType.Ean13;

        protected override int CodeLength => Ean13Info.CodeLength;

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.EAN_13;
    }
}
