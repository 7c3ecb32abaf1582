/*
 * Provides the shared step that turns a barcode element into a bitmap. The step finishes
 * initialisation, fixes the size from the settings, and runs a measure and arrange pass. It then
 * delegates the pixel export to the injected exporter.
 */
using System.Drawing;
using System.Windows;
using Ralsalor.Core.MarkerComponents;
using Size = System.Windows.Size;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class BarcodeRendererBase
    {
        private readonly IElementExporter _elementExporter;

        public BarcodeRendererBase(IElementExporter elementExporter)
        {
            _elementExporter = elementExporter;
        }

        protected Bitmap ExportToPng(FrameworkElement barcode, IBarcodeSettings barcodeSettings)
        {
            // The BeginInit/EndInit pair completes the element's initialisation, which
            // code-created controls would otherwise not go through before layout.
            barcode.BeginInit();
            barcode.EndInit();

            barcode.Width = barcodeSettings.BarcodeWidth;
            barcode.Height = barcodeSettings.BarcodeHeight;

            // Measure and Arrange with the settings' size give the element a real layout. It is
            // never placed in a visual tree, so without this pass the exporter would see an
            // element with no rendered size.
            barcode.Measure(new Size(barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight));
            barcode.Arrange(new Rect(new Size(barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight)));
            return _elementExporter.ExportToPng(barcode);
        }
    }
}
