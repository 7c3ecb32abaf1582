/*
 * Turns image settings into a WPF Image for a grid cell, converting the stored pixel data at the
 * navigator resolution and rotating it to the cell's orientation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Color = System.Drawing.Color;
using Image = System.Windows.Controls.Image;

namespace Ralsalor.Printing.GridReliant.Services.CellContentGenerators
{
    public class ImageCellContentGenerator : ICellContentGenerator
    {
        private readonly IImageConverter imageConverter;

        public ImageCellContentGenerator(IImageConverter imageConverter)
        {
            this.imageConverter = imageConverter;
        }

        public bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IImageSettings;
        }

        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            var imageSettings = (IImageSettings)settings;

            // PreserveColor picks the colour converter; otherwise the other converter is used,
            // with black passed as its colour argument.
            var imageSource = imageSettings.PreserveColor
                ? imageConverter.ColorsBitsToColorBitmapImage(imageSettings.ImageData, imageSettings.ImageWidth, imageSettings.ImageHeight, Resolutions.Instance.Navigator)
                : imageConverter.ColorsBitsToBitmapImage(imageSettings.ImageData, imageSettings.ImageWidth, imageSettings.ImageHeight, Color.Black, Resolutions.Instance.Navigator);

            // Stretch.Fill forces the bitmap to exactly ImageWidth by ImageHeight, even if its own
            // pixel size or aspect ratio differs; the LayoutTransform rotation applies after that
            // sizing.
            return new Image
            {
                Width = imageSettings.ImageWidth,
                Height = imageSettings.ImageHeight,
                Stretch = Stretch.Fill,
                Source = imageSource,
                RenderTransformOrigin = new Point(0.5,0.5),
                LayoutTransform = new RotateTransform(OrientationHelper.OrientationToRotateAngle(settings.Orientation))
            };
        }
    }
}
