/*
 * Describes a PDF417 barcode to render. Size, colour inversion and auto-size go to
 * BarcodeDescription, while the PDF417 options are copied out of a Pdf417Properties object into
 * read-only fields and exposed alongside that object itself.
 */
using Ralsalor.Core.Factories;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class Pdf417Description : BarcodeDescription
    {
        private readonly int columns;
        private readonly int rows;
        private readonly int errorCorrectionLevel;
        private readonly bool disableEci;
        private readonly bool useUtf8;
        private readonly int dotSize;
        private readonly Pdf417Properties properties;

        public Pdf417Description(int barcodeWidth, int barcodeHeight, Pdf417Properties properties, bool invertColors, bool autoSize)
            : base(invertColors, barcodeWidth, barcodeHeight, autoSize)
        {
            this.properties = properties;
            // Each option is read once here, so the getters return these captured values rather
            // than reading properties again.
            columns = properties.BarcodeColumns;
            rows = properties.BarcodeRows;
            errorCorrectionLevel = properties.ErrorCorrectionLevel;
            disableEci = properties.DisableEci;
            useUtf8 = properties.UseUtf8;
            dotSize = properties.DotSize;
        }

        public int BarcodeColumns => columns;

        public int BarcodeRows => rows;

        public int ErrorCorrectionLevel => errorCorrectionLevel;

        public bool DisableEci => disableEci;

        public bool UseUtf8 => useUtf8;

        public int DotSize => dotSize;

        public Pdf417Properties Properties => properties;
    }
}
