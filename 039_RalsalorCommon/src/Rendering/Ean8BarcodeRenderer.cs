/*
 * Supplies the three values the shared EAN renderer base needs for EAN-8: the code type, the
 * expected code length taken from Ean8Info, and the ZXing format. The constructor only passes its
 * services on to the base.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Models.Barcodes;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    public class Ean8BarcodeRenderer : EanBarcodeRendererBase
    {
        public Ean8BarcodeRenderer(IBarcodeRectangleWriter barcodeRectangleWriter,
            IEnumerable<IBarcodeTextRenderer> barcodeTextRenderers,
            IEnumerable<IBarcodeChecksumCalculator> barcodeChecksumCalculators)
            : base(barcodeRectangleWriter, barcodeTextRenderers, barcodeChecksumCalculators)
        {
        }

        protected override BarcodeType CodeType => BarcodeType.Ean8;

        protected override int CodeLength => Ean8Info.CodeLength;

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.EAN_8;
    }
}
