/*
 * Turns image settings into a WPF Image for a layout grid cell. The stored colour bits are rebuilt
 * into a bitmap drawn in black at the configured width and height. The bitmap is stretched to fill
 * that size and rotated by the cell orientation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services.CellContentGenerators
{
    public class ImageCellContentGenerator : ICellContentGenerator
    {
        private readonly IImageConverter _imageConverter;

        public ImageCellContentGenerator(IImageConverter imageConverter)
        {
            _imageConverter = imageConverter;
        }

        public bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IImageSettings;
        }

        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            var imageSettings = (IImageSettings)settings;
            // The same width and height size both the bitmap and the control, and Stretch.Fill
            // makes the bitmap cover that box even if its aspect ratio differs. The cast above
            // throws InvalidCastException unless the settings are image settings, so IsSupported
            // has to be checked first.
            var image = new Image
                        {
                            Width = imageSettings.ImageWidth,
                            Height = imageSettings.ImageHeight,
                            Stretch = Stretch.Fill,
                            Source = _imageConverter.ColorsBitsToBitmapImage(imageSettings.ImageData,
                                                                             imageSettings.ImageWidth,
                                                                             imageSettings.ImageHeight,
                                                                             System.Drawing.Color.Black), 
                            RenderTransformOrigin = new Point(0.5, 0.5),
                            LayoutTransform = new RotateTransform(OrientationHelper.OrientationToRotateAngle(settings.Orientation))
                        };
            return image;
        }
    }
}
