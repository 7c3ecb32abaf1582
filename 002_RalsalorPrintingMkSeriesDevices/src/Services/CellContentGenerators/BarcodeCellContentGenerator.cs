/*
 * Builds the WPF element shown in a layout grid cell for barcode settings. It first tries a
 * Telerik barcode control loaded from an application resource template named after the code type,
 * which can only succeed for one-dimensional settings. When no control results, the one renderer
 * that supports the settings draws a sample barcode, the image converter reworks it into a bitmap,
 * and an Image shows it. Either result is sized from the settings and rotated by the cell
 * orientation.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls.Barcode;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services.CellContentGenerators
{
    public class BarcodeCellContentGenerator : ICellContentGenerator
    {
        private readonly IImageConverter _imageConverter;
        private readonly IBarcodeRenderer[] _barcodeRenderers;

        public BarcodeCellContentGenerator(IImageConverter imageConverter,
                                           IBarcodeRenderer[] barcodeRenderers)
        {
            _imageConverter = imageConverter;
            _barcodeRenderers = barcodeRenderers;
        }

        public bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IBarcodeSettings;
        }

        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            var barcodeSettings = (IBarcodeSettings)settings;
            var barcodeControl = CreateBarcodeControl(barcodeSettings);
            FrameworkElement cellContent = barcodeControl;
            // SingleOrDefault throws InvalidOperationException when more than one renderer
            // supports the settings, and this line runs even when a control was already built.
            var barcodeRenderer = _barcodeRenderers.SingleOrDefault(z => z.IsSupported(barcodeSettings));
            if (barcodeControl == null && barcodeRenderer != null)
            {
                // Renders the fixed value "0000", then converts it in a set order: resize to the
                // barcode size at 300 dpi and 24 bpp, reduce to black and white, take the colour
                // bits, and rebuild a bitmap drawn in black.
                var exampleBarcode = barcodeRenderer.Render(barcodeSettings, "0000", false);
                var standardizedBarcode = _imageConverter.ResizeAndStandarizeBitmapTo300Dpi24Bpp(exampleBarcode, barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight);
                var monochromaticBarcode = _imageConverter.ConvertStandarizedBitmapToBlackAndWhite(standardizedBarcode, System.Drawing.Color.Transparent);
                var imageData = _imageConverter.BitmapToColorBits(monochromaticBarcode);
                var image = _imageConverter.ColorsBitsToBitmapImage(imageData, barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight, System.Drawing.Color.Black);
                cellContent = new Image
                              {
                                  Source = image,
                                  Width = barcodeSettings.BarcodeWidth,
                                  Height = barcodeSettings.BarcodeHeight,
                                  RenderTransformOrigin = new Point(0.5, 0.5),
                                  LayoutTransform = new RotateTransform(OrientationHelper.OrientationToRotateAngle(settings.Orientation))
                              };
            }
            // Null when no control was built and no renderer matched.
            return cellContent;
        }

        private static Control CreateBarcodeControl(IBarcodeSettings settings)
        {
            // The template is null when there is no current Application or no DataTemplate is
            // stored under the code type's name.
            var template = Application.Current?.TryFindResource(settings.CodeType.ToString()) as DataTemplate;
            if (!(settings is IBarcode1DSettings))
                return null;
            // Content that is not a BarcodeBase also gives null, which sends the caller to the
            // renderer fallback.
            var barcode = template?.LoadContent() as Control as BarcodeBase;
            if (barcode == null)
                return null;
            barcode.ShowChecksum = ((IBarcode1DSettings)settings).ShowChecksum;
            barcode.ShowText = ((IBarcode1DSettings)settings).ShowText;
            barcode.Width = settings.BarcodeWidth;
            barcode.Height = settings.BarcodeHeight;
            barcode.RenderTransformOrigin = new Point(0.5, 0.5);
            // A LayoutTransform is applied before layout, so with a 90-degree angle the cell
            // reserves the rotated width and height.
            barcode.LayoutTransform = new RotateTransform(OrientationHelper.OrientationToRotateAngle(settings.Orientation));
            return barcode;
        }
    }
}
