/*
 * Draws a 1-bit-per-pixel image component on the graphics surface. The packed bytes are
 * decompressed and expanded into a black-and-white bitmap. The bitmap is wrapped as a PDF image
 * and drawn at the computed position, rotation and scale. The transform changes are undone
 * afterwards.
 */
using System.Collections.Generic;
using PdfSharpCore.Utils;
using Ralsalor.Common.Graphics;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Domain.Entities;
using SixLabors.ImageSharp;
using ImagingPng = SixLabors.ImageSharp.Formats.Png.PngFormat;
using XImage = PdfSharpCore.Drawing.XImage;
using ImageSharpP = MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes.ImageSource;
using SixLabors.ImageSharp.PixelFormats;

namespace Ralsalor.Rendering.PdfSharpCore
{
    public class ImageComponentRenderer : IGridComponentRenderer
    {
        private readonly IImageComponentPositionCalculator _imageComponentPositionCalculator;
        private readonly IImageCompressor _imageCompressor;

        public ImageComponentRenderer(IImageComponentPositionCalculator imageComponentPositionCalculator,
            IImageCompressor imageCompressor)
        {
            _imageComponentPositionCalculator = imageComponentPositionCalculator;
            _imageCompressor = imageCompressor;
            // Sets a static, process-wide image source implementation, so constructing this
            // renderer affects all image loading that goes through that static.
            ImageSharpP.ImageSourceImpl = new ImageSharpImageSource<Argb32>();
        }

        public bool IsSupported(IComponentSettings settings)
        {
            return settings is IImageSettings;
        }

        public void Render(IGraphicsWrapper graphics, IComponentSettings settings, IList<IGridComponentSettings> components,
            IMarkerGridDimension gridDimension, IList<IMarkerData> markerData, IMediaSettings mediaSettings, bool componentRotation)
        {
            var resolution = mediaSettings.Resolution;

            var imageSettings = (IImageSettings) settings;

            var componentPosition = _imageComponentPositionCalculator.Calculate(imageSettings, components, gridDimension, mediaSettings,
                componentRotation, resolution);

            // The saved state is restored in the finally block, so the transforms below never leak
            // into later components, even when decoding throws.
            var graphicsState = graphics.Save();

            try
            {
                // Order matters: translation moves the origin, rotation turns around that new
                // origin, and scaling then applies in the rotated axes.
                graphics.TranslateTransform(componentPosition.TranslationX, componentPosition.TranslationY);
                graphics.RotateAtTransform(componentPosition.RotationAngle, GraphicsPoint.Zero);
                graphics.ScaleTransform(componentPosition.ScaleX, componentPosition.ScaleY);

                var pixelsArray = _imageCompressor.Decompress(imageSettings.ImageData);
                using var bitMap = new Image<Argb32>(imageSettings.ImageWidth, imageSettings.ImageHeight);
                DecodePixels(pixelsArray, bitMap);
                using var image = XImage.FromImageSource(ImageSharpImageSource<Argb32>.FromImageSharpImage(bitMap, ImagingPng.Instance, 75));
                var img = new DrawingGraphicsImage(image);

                // The image is drawn at its pixel size at the transformed origin, so the scale
                // transform alone sets its final size.
                graphics.DrawImage(img, 0, 0, img.Width, img.Height);
            }
            finally
            {
                graphics.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Expands packed rows into one byte per pixel, 0x00 for black and 0xff for white. The
        /// stride is the array length divided by the height. Example: width 10, height 2 and 4
        /// bytes give a stride of 2. Pixel x=9 of row 1 then reads byte 3 with mask 0x40.
        /// </summary>
        public IEnumerable<byte> UnpackBytes(byte[] byteArray1Bpp, int pixelWidth, int pixelHeight)
        {
            var stride = byteArray1Bpp.Length / pixelHeight;
            for (var y = 0; y < pixelHeight; y++)
            {
                var rowOffset = y * stride;

                for (var x = 0; x < pixelWidth; x++)
                {
                    yield return ReadPixel(byteArray1Bpp, rowOffset, x);
                }
            }
        }

        /// <summary>
        /// Uses the same stride rule as UnpackBytes. A bit that is set gives 0xff and becomes
        /// white. A bit that is clear becomes opaque black.
        /// </summary>
        private static void DecodePixels(byte[] packedPixels, Image<Argb32> pixels)
        {
            var stride = packedPixels.Length / pixels.Height;

            pixels.ProcessPixelRows(accessor =>
            {
                Argb32 Set = new Argb32(0, 0, 0, 255);
                Argb32 Unset = new Argb32(255, 255, 255, 255);

                for (var y = 0; y < pixels.Height; y++)
                {
                    var row = accessor.GetRowSpan(y);
                    var rowOffset = y * stride;

                    for (var x = 0; x < pixels.Width; x++)
                    {
                        row[x] = ReadPixel(packedPixels, rowOffset, x) == 0xff
                            ? Unset
                            : Set;
                    }
                }
            });
        }

        /// <summary>
        /// Bits are read most significant first: x=0 tests mask 0x80 and x=7 tests mask 0x01 of
        /// byte rowOffset + x/8.
        /// </summary>
        private static byte ReadPixel(byte[] packedPixels, int rowOffset, int x)
        {
            var shift = 0x80 >> (x % 8);
            var blackPixel = (packedPixels[rowOffset + x / 8] & shift) == 0;
            return blackPixel ? (byte)0x00 : (byte)0xff;
        }
    }
}
