/*
 * Holds a barcode's width, height and dot size, each set once by the constructor and read-only
 * afterwards.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class DataMatrixDescription
    {
        public DataMatrixDescription(int barcodeWidth, int barcodeHeight, int dotSize)
        {
            BarcodeWidth = barcodeWidth;
            BarcodeHeight = barcodeHeight;
            DotSize = dotSize;
        }

        public int BarcodeWidth { get; }

        public int BarcodeHeight { get; }

        public int DotSize { get; }
    }
}
