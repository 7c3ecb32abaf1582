/*
 * Renders a barcode preview as a bitmap for the configured barcode types. It picks the one
 * matching renderer and draws the type's placeholder value onto a canvas sized from the settings.
 * It then converts the bitmap to a WPF image source and wraps it in a rotated Image. A
 * BarcodeWidth of zero means auto-size, and the width is then calculated from the placeholder
 * value.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models.Barcodes;
using Ralsalor.Common.Services;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Bitmap = System.Drawing.Bitmap;

namespace Ralsalor.Printing.GridReliant.Services.CellContentGenerators
{
    public class BarcodeImageCellContentGenerator : ICellContentGenerator
    {
        private readonly IBarcodeSizeCalculatorFacade _barcodeSizeCalculatorFacade;
        private readonly IBarcodeInfo[] _barcodeInfos;
        private readonly IImageConverter _imageConverter;
        private readonly IBarcodeRenderer[] _barcodeRenderers;
        private readonly IGraphicsFactory<Bitmap> _bitmapFactory;
        private readonly Norbeza.Core.Components.Enums.BarcodeType[] _barcodesTypes;

        public bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IBarcodeSettings barcodeSettings && _barcodesTypes.Contains(barcodeSettings.CodeType);
        }

        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            var barcodeSettings = (IBarcodeSettings)settings;

            // SingleOrDefault throws if more than one renderer accepts the settings; no match
            // yields null content.
            var renderer = _barcodeRenderers.SingleOrDefault(e => e.IsSupported(barcodeSettings));
            if (renderer == null) return null;

            var userProvidedWidth = barcodeSettings.BarcodeWidth;
            var autoSize = userProvidedWidth == 0;

            // First throws when no barcode info is registered for the code type, so every type in
            // the supported list needs one.
            var barcodeInfo = _barcodeInfos.First(e => e.BarcodeType == barcodeSettings.CodeType);

            var width = userProvidedWidth;
            if (width == 0)
            {
                width = _barcodeSizeCalculatorFacade.CalculateWidth(barcodeSettings, barcodeInfo.PlaceholderValue);
            }

            var bmp = _bitmapFactory.CreateCanvas(width, barcodeSettings.BarcodeHeight, 300f);
            using (var graphics = _bitmapFactory.CreateGraphics(bmp))
            {
                graphics.SetAntiAliasRendering();
                if (autoSize)
                {
                    // With auto-size the drawing origin moves to the horizontal middle; for a
                    // calculated width of 200 it sits at x = 100.
                    graphics.TranslateTransform(width/2d, 0);
                }

                renderer.Render(graphics, barcodeSettings, barcodeInfo.PlaceholderValue, Resolutions.Instance.Navigator);
            }

            var barcodeImage = _imageConverter.BitmapToBitmapImage(bmp);

            // The Image takes the calculated width, so an auto-sized barcode gets its measured
            // width rather than zero.
            return new Image
            {
                Source = barcodeImage,
                Width = width,
                Height = barcodeSettings.BarcodeHeight,
                RenderTransformOrigin = new Point(0.5, 0.5),
                LayoutTransform = new RotateTransform(OrientationHelper.OrientationToRotateAngle(settings.Orientation))
            };
        }
    }
}
