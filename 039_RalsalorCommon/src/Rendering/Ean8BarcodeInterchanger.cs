using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// EAN-8 layout: the guard bars reach down into the text band.
    /// </summary>
    public class Ean8BarcodeInterchanger : EanBarcodeInterchangerBase
    {
        // Module positions of the start, centre and end guard bars, after the 10-module quiet
        // zone.
        private static readonly int[] LongBarIndexInternal = new[] { 10, 12, 42, 44, 74, 76 };
        // With inverted colours the spaces around the guard bars are filled instead.
        private static readonly int[] LongBarIndexInvertedInternal = new[] { 9, 11, 13, 41, 43, 45, 73, 75, 77 };

        protected override int[] LongBarIndex
        {
            get { return LongBarIndexInternal; }
        }

        protected override int[] LongBarIndexInverted
        {
            get { return LongBarIndexInvertedInternal; }
        }

        public override bool IsSupported(BarcodeFormat format)
        {
            return format == BarcodeFormat.EAN_8;
        }
    }
}
