/*
 * Base for 2D barcode renderers: a subclass supplies the ZXing format and the encoding options
 * derived from its settings, and the shared methods pass them to the injected exporter, giving
 * either a bitmap centered on a BarcodeWidth by BarcodeHeight canvas or compressed packed bits of
 * that size.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System.Drawing;
    using Core.MarkerComponents;
    using Common.Models;
    using ZXing;
    using ZXing.Common;

    public abstract class Barcode2DRenderer
    {
        protected readonly I2DBarcodeExporter ElementExporter;

        protected Barcode2DRenderer(I2DBarcodeExporter elementExporter)
        {
            ElementExporter = elementExporter;
        }

        /// <summary>
        /// The exporter draws the barcode at its natural size first; CenterBitmap then fits it to
        /// the settings' canvas.
        /// </summary>
        public virtual Bitmap Render(IBarcodeSettings settings, string content, bool isNegative, IResolution resolution)
        {
            var options = GetBarCodeEncodingOptions(settings);
            var barcode = ElementExporter.ExportToPng(BarcodeFormat, options, content, isNegative, resolution);
            return ElementExporter.CenterBitmap(barcode, settings.BarcodeWidth, settings.BarcodeHeight, isNegative, resolution);
        }

        public byte[] GetColorBits(IBarcodeSettings settings, string content, bool isNegative)
        {
            var options = GetBarCodeEncodingOptions(settings);
            return ElementExporter.ExportToColorBytes(BarcodeFormat, options, content, settings.BarcodeWidth, settings.BarcodeHeight, isNegative);
        }

        protected abstract EncodingOptions GetBarCodeEncodingOptions(IBarcodeSettings settings);

        protected abstract BarcodeFormat BarcodeFormat { get; }
    }
}
