/*
 * Immutable set of 1D barcode options. ChangeCellToBarcode1D in the settings service reads all
 * five values and passes them, with the cell Id, to the factory when it turns a grid cell into a
 * barcode.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator {
    public class Barcode1DDescription {
        public Barcode1DDescription(int barcodeWidth, int barcodeHeight, BarcodeType codeType, bool showChecksum, bool showText) {
            BarcodeWidth = barcodeWidth;
            BarcodeHeight = barcodeHeight;
            CodeType = codeType;
            ShowChecksum = showChecksum;
            ShowText = showText;
        }

        public int BarcodeWidth { get; }

        public int BarcodeHeight { get; }

        public BarcodeType CodeType { get; }

        public bool ShowChecksum { get; }

        public bool ShowText { get; }
    }
}
