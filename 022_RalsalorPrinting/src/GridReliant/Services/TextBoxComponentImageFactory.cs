/*
 * Renders measured text lines into a bitmap and returns it as a WPF BitmapImage, stretched
 * horizontally by scaleX while the height stays the same.
 */
using System;
using System.Drawing;
using System.Windows.Media.Imaging;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class TextBoxComponentImageFactory : ITextBoxComponentImageFactory
    {
        private const int DPI = 96;
        private readonly IGraphicsFactory<Bitmap> _graphicsFactory;
        private readonly ITextLinesRenderer _textLinesRenderer;
        private readonly IImageConverter _imageConverter;

        public TextBoxComponentImageFactory(IGraphicsFactory<Bitmap> graphicsFactory, ITextLinesRenderer textLinesRenderer, IImageConverter imageConverter)
        {
            _graphicsFactory = graphicsFactory;
            _textLinesRenderer = textLinesRenderer;
            _imageConverter = imageConverter;
        }

        public BitmapImage CreateFor(ITextBoxSettings settings, ITextLinesInformation textLinesInformation, decimal scaleX, IGraphicsBrush brush, int imageExpandFactor)
        {
            // Sizes are rounded up and grown by imageExpandFactor. A text width of 50.2 with
            // factor 2 and scaleX 1.5 gives width 53 and scaledWidth ceil(79.5) = 80.
            var width = (int)Math.Ceiling(textLinesInformation.Width) + imageExpandFactor;
            var height = (int)Math.Ceiling(textLinesInformation.Height) + imageExpandFactor;
            var scaledWidth = (int)Math.Ceiling(width * scaleX);

            // The renderer gets the unscaled size because the ScaleTransform below stretches its
            // drawing to the scaled canvas width.
            var componentPosition = new ComponentPosition { Height = height, Width = width };
            var bitmap = _graphicsFactory.CreateCanvas(scaledWidth, height, DPI);
            using (var graphics = _graphicsFactory.CreateGraphics(bitmap))
            {
                graphics.SetBrush(brush);
                graphics.SetAntiAliasRendering();
                graphics.ScaleTransform((float)scaleX, 1);
                _textLinesRenderer.Render(graphics, settings, componentPosition, textLinesInformation);
                // Pending drawing is flushed before the converter encodes the bitmap to PNG.
                graphics.Flush();
            }
            
            return _imageConverter.BitmapToBitmapImage(bitmap);
        }
    }
}
