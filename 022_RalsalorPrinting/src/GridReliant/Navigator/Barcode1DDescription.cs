/*
 * Immutable description of a one-dimensional barcode. The base class holds size, colour inversion
 * and auto-size, and this class adds symbology, module size and the checksum and text flags, all
 * fixed at construction and exposed read-only.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class Barcode1DDescription : BarcodeDescription
    {
        private readonly int _moduleSize;
        private readonly BarcodeType _codeType;
        private readonly bool _showChecksum;
        private readonly bool _renderChecksum;
        private readonly bool _showText;

        /// <summary>
        /// Argument order differs from field order: showText comes before renderChecksum, so
        /// positional callers must pass them in that order or the two flags swap.
        /// </summary>
        public Barcode1DDescription(int barcodeWidth, int barcodeHeight, BarcodeType codeType, bool showChecksum, bool showText, bool renderChecksum, int moduleSize, bool invertColors, bool autoSize)
            : base(invertColors, barcodeWidth, barcodeHeight, autoSize)
        {
            _codeType = codeType;
            _showChecksum = showChecksum;
            _showText = showText;
            _renderChecksum = renderChecksum;
            _moduleSize = moduleSize;
        }

        public int ModuleSize => _moduleSize;

        public BarcodeType CodeType => _codeType;

        public bool ShowChecksum => _showChecksum;

        public bool RenderChecksum => _renderChecksum;

        public bool ShowText => _showText;
    }
}
