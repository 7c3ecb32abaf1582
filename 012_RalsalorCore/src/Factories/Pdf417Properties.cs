/*
 * Immutable set of PDF417 barcode settings: column and row counts, error correction level, dot
 * size and three flags, all fixed at construction.
 */
namespace Ralsalor.Core.Factories
{
    public class Pdf417Properties
    {
        /// <summary>
        /// Values are stored exactly as passed; no range or consistency checks are made here.
        /// </summary>
        public Pdf417Properties(int barcodeColumns, int barcodeRows, int errorCorrectionLevel, bool disableEci, bool useUtf8, int dotSize, bool autoSize)
        {
            BarcodeColumns = barcodeColumns;
            BarcodeRows = barcodeRows;
            ErrorCorrectionLevel = errorCorrectionLevel;
            DisableEci = disableEci;
            UseUtf8 = useUtf8;
            DotSize = dotSize;
            AutoSize = autoSize;
        }

        public int BarcodeColumns { get; }

        public int BarcodeRows { get; }

        public int ErrorCorrectionLevel { get; }

        public bool DisableEci { get; }

        public bool UseUtf8 { get; }

        public int DotSize { get; }

        public bool AutoSize { get; }
    }
}
