/*
 * Supplies PDF417 encoding options to the shared 2D barcode renderer base. The image size comes
 * from the configured rows and data columns multiplied by the dot size. The ZXing dimensions are
 * pinned so the encoder uses exactly that grid. Error correction level, ECI and the UTF-8
 * character set come straight from the settings.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using System.Collections.Generic;
using ZXing;
using ZXing.Common;
using ZXing.PDF417;
using ZXing.PDF417.Internal;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class Pdf417Renderer : Barcode2DRenderer
    {
        private const int HeightDefaultEmptyRows = 4; //rows - without dots size multiplication
        private const int WidthFirstLastColumns = 17; //columns - without dots size multiplication
        private const int StartStopColumns = 69; // platform limit, but with dots size multiplication

        /// <summary>
        /// Only levels 0 to 8 are mapped, and any other ErrorCorrectionLevel throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<int, PDF417ErrorCorrectionLevel> errorsCorrection = new Dictionary<int, PDF417ErrorCorrectionLevel>
        {
            {0, PDF417ErrorCorrectionLevel.L0},
            {1, PDF417ErrorCorrectionLevel.L1},
            {2, PDF417ErrorCorrectionLevel.L2},
            {3, PDF417ErrorCorrectionLevel.L3},
            {4, PDF417ErrorCorrectionLevel.L4},
            {5, PDF417ErrorCorrectionLevel.L5},
            {6, PDF417ErrorCorrectionLevel.L6},
            {7, PDF417ErrorCorrectionLevel.L7},
            {8, PDF417ErrorCorrectionLevel.L8}
        };

        public Pdf417Renderer(I2DBarcodeExporter elementExporter) : base(elementExporter)
        {
        }

        public bool IsSupported(IBarcodeSettings settings)
        {
            return settings is IPdf417Settings;
        }

        protected override EncodingOptions GetBarCodeEncodingOptions(IBarcodeSettings settings)
        {
            // `as` yields null for non-PDF417 settings, so the next line would then throw
            // NullReferenceException. IsSupported tests the same condition.
            var pdf417Settings = settings as IPdf417Settings;
            var rows = pdf417Settings.BarcodeRows;
            var columns = pdf417Settings.BarcodeColumns;
            var height = pdf417Settings.BarcodeRows * HeightDefaultEmptyRows * pdf417Settings.DotSize;
            // Example: 10 rows, 5 columns and DotSize 2 give a height of 10*4*2=80 and a width of
            // (5*17+69)*2=308.
            var width = (pdf417Settings.BarcodeColumns * WidthFirstLastColumns + StartStopColumns) * pdf417Settings.DotSize;
            var settingsEncoding = new PDF417EncodingOptions
            {
                Height = height,
                Width = width,
                Dimensions = new Dimensions(columns, columns, rows, rows),
                Margin = 0,
                DisableECI = pdf417Settings.DisableEci,
                ErrorCorrection = errorsCorrection[pdf417Settings.ErrorCorrectionLevel],
            };

            if (pdf417Settings.UseUtf8)
            {
                settingsEncoding.CharacterSet = "UTF-8";
            }

            return settingsEncoding;
        }

        protected override BarcodeFormat BarcodeFormat => BarcodeFormat.PDF_417;
    }
}
