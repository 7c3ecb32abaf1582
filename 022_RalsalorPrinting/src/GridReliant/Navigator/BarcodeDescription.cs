/*
 * Abstract base for barcode descriptions holding the settings every kind shares: colour inversion,
 * width, height and auto-size, set once through the protected constructor and read-only
 * afterwards.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    public abstract class BarcodeDescription
    {
        private readonly bool _autoSize;
        private readonly bool _invertColors;
        private readonly int _barcodeWidth;
        private readonly int _barcodeHeight;

        public bool AutoSize => _autoSize;
        public bool InvertColors => _invertColors;
        public int BarcodeWidth => _barcodeWidth;
        public int BarcodeHeight => _barcodeHeight;

        /// <summary>
        /// invertColors comes first here, unlike the property order.
        /// </summary>
        protected BarcodeDescription(bool invertColors, int barcodeWidth, int barcodeHeight, bool autoSize)
        {
            _invertColors = invertColors;
            _barcodeWidth = barcodeWidth;
            _barcodeHeight = barcodeHeight;
            _autoSize = autoSize;
        }
    }
}
