/*
 * Describes a QR code to render. Dimensions, colour inversion and auto-size are handed to
 * BarcodeDescription, and the ECI, UTF-8, quiet-zone and error-correction options are kept
 * read-only.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class QrCodeDescription : BarcodeDescription
    {
        private readonly bool disableEci;
        private readonly bool useUtf8;
        private readonly int quietZone;
        private readonly QrCodeErrorCorrectionLevel errorCorrectionLevel;
        /// <summary>
        /// This is the only mutable field, and the constructor never sets it, so CodeType holds the
        /// default BarcodeType value until a caller assigns one.
        /// </summary>
        private BarcodeType codeType;

        public QrCodeDescription(int barcodeWidth, int barcodeHeight, bool disableEci, bool useUtf8, int quietZone, QrCodeErrorCorrectionLevel errorCorrectionLevel, bool invertColors, bool autoSize) 
            : base(invertColors, barcodeWidth, barcodeHeight, autoSize)
        {
            this.disableEci = disableEci;
            this.useUtf8 = useUtf8;
            this.quietZone = quietZone;
            this.errorCorrectionLevel = errorCorrectionLevel;
        }

        public bool DisableEci => disableEci;

        public bool UseUtf8 => useUtf8;

        public int QuietZone => quietZone;

        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel => errorCorrectionLevel;

        public BarcodeType CodeType
        {
            get => codeType;
            set => codeType = value;
        }
    }
}
