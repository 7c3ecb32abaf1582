using Ralsalor.Common.Models;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Reuses the EAN-8 layout and supplies only the UPC-E guard-bar indices.
    /// </summary>
    public class UpceBarcodeInterchanger : Ean8BarcodeInterchanger
    {
        // Indicates which lines must be long in normal orientation for Upce
        private static readonly int[] LongBarIndexInternal = new[] { 10, 12, 56, 58, 60 };
        // Indicates which lines must be long in inverted orientation for Upce
        private static readonly int[] LongBarIndexInvertedInternal = new[] { 9, 11, 13, 55, 57, 59, 61 };

        /// <summary>
        /// These are indices into the rectangle list that the base class uses when the colours are
        /// not inverted.
        /// </summary>
        protected override int[] LongBarIndex
        {
            get { return LongBarIndexInternal; }
        }

        /// <summary>
        /// In the inverted layout the filled gaps sit at the odd indices around the same guards.
        /// </summary>
        protected override int[] LongBarIndexInverted
        {
            get { return LongBarIndexInvertedInternal; }
        }

        public override bool IsSupported(BarcodeFormat format)
        {
            return format == BarcodeFormat.UPC_E;
        }
    }
}
