/*
 * Draws an image component. The position calculator turns the settings, the other grid components
 * and the media into a translation, rotation and scale, which are applied to the graphics. The
 * component's 1-bit pixel data then becomes a black bitmap drawn at the new origin. The state is
 * saved first and restored in finally, so the caller's transform is unchanged even when drawing
 * throws.
 */
using System.Collections.Generic;
using System.Drawing;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Rendering.Drawing
{
    public class ImageComponentRenderer : IGridComponentRenderer
    {
        private readonly IImageComponentPositionCalculator _imageComponentPositionCalculator;
        private readonly IBasicImageConverter _imageConverter;

        public ImageComponentRenderer(IImageComponentPositionCalculator imageComponentPositionCalculator,
            IBasicImageConverter imageConverter)
        {
            _imageComponentPositionCalculator = imageComponentPositionCalculator;
            _imageConverter = imageConverter;
        }

        public bool IsSupported(IComponentSettings settings)
        {
            // Callers must check this before Render, which casts the settings to IImageSettings
            // and throws on any other type.
            return settings is IImageSettings;
        }

        public void Render(IGraphicsWrapper graphics, IComponentSettings settings, IList<IGridComponentSettings> components,
            IMarkerGridDimension gridDimension, IList<IMarkerData> markerData, IMediaSettings mediaSettings, bool componentRotation)
        {
            var resolution = mediaSettings.Resolution;

            var imageSettings = (IImageSettings) settings;

            var componentPosition = _imageComponentPositionCalculator.Calculate(imageSettings, components, gridDimension, mediaSettings,
                componentRotation, resolution);

            // Must come before the three transforms so that Restore removes all of them.
            var graphicsState = graphics.Save();

            try
            {
                // Translate, then rotate about the new origin, then scale, so rotation happens
                // around the image's top-left corner.
                graphics.TranslateTransform(componentPosition.TranslationX, componentPosition.TranslationY);
                graphics.RotateAtTransform(componentPosition.RotationAngle, GraphicsPoint.Zero);
                graphics.ScaleTransform(componentPosition.ScaleX, componentPosition.ScaleY);

                // The image is made at the media resolution, so GDI+ draws it one pixel per dot.
                using (var bitmap = _imageConverter.ColorsBitsToBitmap(imageSettings.ImageData, imageSettings.ImageWidth,
                    imageSettings.ImageHeight, Color.Black, resolution))
                {
                    // Width and Height are the bitmap's pixel counts, so the destination is the
                    // image's own size, changed only by the scale set above.
                    var img = new DrawingGraphicsImage(bitmap);
                    graphics.DrawImage(img, 0, 0, img.Width, img.Height);
                }
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }
    }
}
