/*
 * Description of a Data Matrix barcode that adds a dot size, fixed at construction, to the shared
 * base settings.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class DataMatrixDescription : BarcodeDescription
    {
        private readonly int _dotSize;
        private BarcodeType _codeType;

        public DataMatrixDescription(int barcodeWidth, int barcodeHeight, int dotSize, bool invertColors, bool autoSize) : base(invertColors, barcodeWidth, barcodeHeight, autoSize)
        {
            _dotSize = dotSize;
        }

        public int DotSize => _dotSize;

        /// <summary>
        /// Unlike the other fields, this is mutable and not set by the constructor: it holds the
        /// enum's default value until a caller assigns it.
        /// </summary>
        public BarcodeType CodeType 
        { 
            get => _codeType; 
            set => _codeType = value; 
        }
    }
}
