/*
 * Immutable PDF417 request: width and height plus a Pdf417Properties object, which
 * ChangeCellToPdf417 passes whole to the factory.
 */
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator {
    public class Pdf417Description {
        public Pdf417Description(int barcodeWidth, int barcodeHeight, Pdf417Properties properties) {
            // The column, row, error-correction, ECI, UTF-8 and dot-size values are read from
            // properties once here, so they reflect its state at construction.
            Properties = properties;
            BarcodeWidth = barcodeWidth;
            BarcodeHeight = barcodeHeight;
            BarcodeColumns = properties.BarcodeColumns;
            BarcodeRows = properties.BarcodeRows;
            ErrorCorrectionLevel = properties.ErrorCorrectionLevel;
            DisableEci = properties.DisableEci;
            UseUtf8 = properties.UseUtf8;
            DotSize = properties.DotSize;
        }

        public int BarcodeWidth { get; }

        public int BarcodeHeight { get; }

        public int BarcodeColumns { get; }

        public int BarcodeRows { get; }

        public int ErrorCorrectionLevel { get; }

        public bool DisableEci { get; }

        public bool UseUtf8 { get; }

        public int DotSize { get; }

        public Pdf417Properties Properties { get; }

    }
}
