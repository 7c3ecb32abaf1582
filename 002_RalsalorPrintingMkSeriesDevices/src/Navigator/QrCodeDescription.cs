/*
 * Immutable QR code options. ChangeCellToQrCode in the settings service passes all six values
 * unchanged to the factory, in constructor order after the cell Id.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator {
    public class QrCodeDescription {
        public QrCodeDescription(int barcodeWidth, int barcodeHeight, bool disableEci, bool useUtf8, int quietZone, QrCodeErrorCorrectionLevel errorCorrectionLevel) {
            BarcodeWidth = barcodeWidth;
            BarcodeHeight = barcodeHeight;
            DisableEci = disableEci;
            UseUtf8 = useUtf8;
            QuietZone = quietZone;
            ErrorCorrectionLevel = errorCorrectionLevel;
        }

        public int BarcodeWidth { get; }

        public int BarcodeHeight { get; }

        public bool DisableEci { get; }

        public bool UseUtf8 { get; }

        public int QuietZone { get; }

        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; }
    }
}
