using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// EAN-13 layout: the guard bars reach down into the text band.
    /// </summary>
    public class Ean13BarcodeInterchanger : EanBarcodeInterchangerBase
    {
        // Module positions of the start, centre and end guard bars, after the 10-module quiet
        // zone.
        private static readonly int[] LongBarIndexInternal = new[] { 10, 12, 56, 58, 102, 104 };
        // With inverted colours the spaces around the guard bars are filled instead.
        private static readonly int[] LongBarIndexInvertedInternal = new[] { 9, 11, 13, 55, 57, 59, 101, 103, 105 };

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
            return format == BarcodeFormat.EAN_13;
        }
    }
}
