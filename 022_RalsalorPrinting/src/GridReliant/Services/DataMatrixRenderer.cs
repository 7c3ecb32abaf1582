/*
 * Chooses the Data Matrix symbol size that fits the available area and gives ZXing options that
 * fix the encoder to exactly that size. The table lists square and rectangular symbols as rows by
 * columns and is sorted once, at construction, by descending cell count, so the first entry that
 * fits is the largest. IsSupported tells callers whether settings belong to this renderer.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Core.MarkerComponents;
    using ZXing;
    using ZXing.Common;
    using ZXing.Datamatrix;

    public class DataMatrixRenderer : Barcode2DRenderer, IBarcode2DRenderer, IBarcodeRenderer
    {
        private readonly IList<DataMatrixSize> _sizes;

        public DataMatrixRenderer(I2DBarcodeExporter elementExporter) : base(elementExporter)
        {
            var fullSizeDescription = new List<DataMatrixSize>
            {
                new   DataMatrixSize(10,10),
                new   DataMatrixSize(12,12),
                new   DataMatrixSize(14,14),
                new   DataMatrixSize(16,16),
                new   DataMatrixSize(18,18),
                new   DataMatrixSize(20,20),
                new   DataMatrixSize(22,22),
                new   DataMatrixSize(24,24),
                new   DataMatrixSize(26,26),
                new   DataMatrixSize(32,32),
                new   DataMatrixSize(36,36),
                new   DataMatrixSize(40,40),
                new   DataMatrixSize(44,44),
                new   DataMatrixSize(48,48),
                new   DataMatrixSize(52,52),
                new   DataMatrixSize(64,64),
                new   DataMatrixSize(72,72),
                new   DataMatrixSize(80,80),
                new   DataMatrixSize(88,88),
                new   DataMatrixSize(96,96),
                new   DataMatrixSize(104,104),
                new   DataMatrixSize(120,120),
                new   DataMatrixSize(132,132),
                new   DataMatrixSize(144,144),
                new   DataMatrixSize(8,18),
                new   DataMatrixSize(8,32),
                new   DataMatrixSize(12,26),
                new   DataMatrixSize(12,36),
                new   DataMatrixSize(16,36),
                new   DataMatrixSize(16,48)
            };

            // Sorted by (rows - 1) * (columns - 1); e.g. 48x48 scores 2209 and 16x48 scores 705,
            // so the square is tried first.
            _sizes = fullSizeDescription.OrderByDescending(x => x.TotalCellCount).ToList();
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.DATA_MATRIX;

        protected override EncodingOptions GetBarCodeEncodingOptions(IBarcodeSettings settings)
        {
            // Settings that are not IDataMatrixSettings make dmSettings null and the next line
            // throws NullReferenceException; IsSupported tests the same condition. A DotSize of 0
            // throws DivideByZeroException.
            var dmSettings = settings as IDataMatrixSettings;
            // Modules available per axis, two fewer than fit: width 200 and DotSize 4 give 200 / 4
            // - 2 = 48. maxY comes from the width and is compared with columns, maxX from the
            // height and compared with rows.
            var maxY = settings.BarcodeWidth / dmSettings.DotSize - 2;
            var maxX = settings.BarcodeHeight / dmSettings.DotSize - 2;

            // With maxX = maxY = 48 every larger entry fails and 48x48 is picked; if no entry
            // fits, for example with fewer than 8 rows available, the result is null.
            var size = _sizes.FirstOrDefault(x => x.RowNumber <= maxX && x.ColumnNumber <= maxY);
            if (size == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Цен. май. {0}x{1}", maxX, maxY));
            }

            // Pixel size of the symbol without margin: 48 modules at DotSize 4 gives 192 pixels
            // per side.
            var height = size.RowNumber * dmSettings.DotSize;
            var width = size.ColumnNumber * dmSettings.DotSize;

            return new DatamatrixEncodingOptions
            {
                Height = height,
                Width = width,
                MaxSize = new Dimension(size.ColumnNumber, size.RowNumber),
                MinSize = new Dimension(size.ColumnNumber, size.RowNumber),
                Margin = 0
            };
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings is IDataMatrixSettings;
        }

        private class DataMatrixSize
        {
            private readonly int _columnNumber;
            private readonly int _rowNumber;

            /// <summary>
            /// Arguments are rows then columns, so the table entry (8,18) is 8 rows by 18 columns.
            /// </summary>
            public DataMatrixSize(int rowNumber, int columnNumber)
            {
                _rowNumber = rowNumber;
                _columnNumber = columnNumber;
            }

            public int RowNumber => _rowNumber;

            public int ColumnNumber => _columnNumber;

            public int TotalCellCount => (RowNumber - 1) * (ColumnNumber - 1);
        }
    }
}
