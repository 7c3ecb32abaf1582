/*
 * Converts images for printing. Bitmaps are saved as PNG bytes. Compressed 1-bpp pixel data
 * becomes a tinted bitmap with a transparent background. Any bitmap can be redrawn as 32-bpp at a
 * requested size and dpi. A 32-bpp bitmap becomes 1-bpp by thresholding its intensity over white.
 * Both 1-bpp paths share the palette slots BlackIndex and WhiteIndex, and CreateBitmap
 * decompresses the data that ColorsBitsToBitmap copies in.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;

namespace Ralsalor.Rendering.Drawing
{
    public class BasicImageConverter : IBasicImageConverter
    {
        /// <summary>
        /// These are the palette slots of a 1-bpp bitmap: a cleared pixel bit picks entry 0 and a
        /// set bit picks entry 1.
        /// </summary>
        private const int BlackIndex = 0;
        private const int WhiteIndex = 1;
        /// <summary>
        /// This is the default intensity threshold out of 255. A pixel whose intensity, laid over
        /// white, is below 172 counts as black; for example, gray 128 is black and gray 200 is not.
        /// </summary>
        private const int DefaultBlackSamplingLevel = 172;

        private readonly IImageCompressor _imageCompressor;

        public BasicImageConverter(IImageCompressor imageCompressor)
        {
            _imageCompressor = imageCompressor;
        }

        public byte[] BitmapToBytes(Bitmap bitmap)
        {
            using (var ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        public Bitmap GetBitmapFromFile(string filePath)
        {
            // GDI+ keeps the file locked while the returned bitmap lives, so the file is released
            // only when the caller disposes the bitmap.
            return new Bitmap(filePath);
        }

        public Bitmap ColorsBitsToBitmap(byte[] imageData, int imageWidth, int imageHeight, Color foregroundColor, IResolution resolution)
        {
            var bitmapInfo = CreateBitmap(imageData, imageWidth, imageHeight, PixelFormat.Format1bppIndexed, resolution);
            var bitmap = bitmapInfo.Image;
            var palette = bitmap.Palette;
            // Cleared bits take the foreground color and set bits become transparent, so only
            // cleared bits are drawn.
            palette.Entries[BlackIndex] = foregroundColor;
            palette.Entries[WhiteIndex] = Color.Transparent;
            // Palette returns a copy, so the edited palette must be assigned back to take effect.
            bitmap.Palette = palette;

            var bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
            // The data holds rows padded to the stride, as the bitmap they were taken from had them.
            Marshal.Copy(bitmapInfo.Data, 0, bitmapData.Scan0, Math.Min(bitmapInfo.Data.Length, bitmapData.Stride * bitmap.Height));
            bitmap.UnlockBits(bitmapData);
            return bitmap;
        }

        public Bitmap ResizeAndStandardizeBitmapToRequestedDpi32Bpp(Bitmap bitmap, int width, int height, IResolution resolution)
        {
            // The result is a new 32-bpp ARGB bitmap of the requested size, whatever the source
            // format; the caller owns it.
            var result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            result.SetResolution((float)resolution.DotsPerInch, (float)resolution.DotsPerInch);

            using (var graphics = Graphics.FromImage(result))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                // Nearest neighbor copies source pixels without blending, so hard edges stay
                // unmixed. A Half pixel offset aligns pixel centers and avoids a half-pixel shift.
                graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
                graphics.DrawImage(bitmap, new Rectangle(0, 0, width, height));
            }

            return result;
        }

        public Bitmap ConvertStandardizedBitmapToBlackAndWhite(Bitmap sourceImage, Color whiteColor, IResolution resolution)
        {
            return ConvertStandardizedBitmapToBlackAndWhite(sourceImage, whiteColor, DefaultBlackSamplingLevel, resolution);
        }

        public Bitmap ConvertStandardizedBitmapToBlackAndWhite(Bitmap sourceImage, Color whiteColor, int blackSamplingLevel, IResolution resolution)
        {
            var width = sourceImage.Width;
            var height = sourceImage.Height;
            // The source is locked as 32 bpp whatever its own format, so GDI+ converts its pixels
            // to the layout the loop reads.
            var source = sourceImage.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var argbValues = new byte[source.Stride * height];
            Marshal.Copy(source.Scan0, argbValues, 0, argbValues.Length);
            var sourceStride = source.Stride;
            // Pixels are copied out first, so the source is unlocked before the result is locked.
            sourceImage.UnlockBits(source);

            var result = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
            result.SetResolution((float)resolution.DotsPerInch, (float)resolution.DotsPerInch);
            var palette = result.Palette;
            palette.Entries[BlackIndex] = Color.Black;
            palette.Entries[WhiteIndex] = whiteColor;
            result.Palette = palette;

            var target = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, result.PixelFormat);
            // Rows are padded to target.Stride. A zero byte means all eight of its pixels use
            // entry 0, which is black.
            var colorData = new byte[target.Stride * height];
            for (var row = 0; row < height; row++)
            {
                for (var col = 0; col < width; col++)
                {
                    // 32 bpp GDI+ pixels are stored in B, G, R, A byte order.
                    var offset = row * sourceStride + col * 4;
                    if (!IsBlack(argbValues[offset + 2], argbValues[offset + 1], argbValues[offset], argbValues[offset + 3], blackSamplingLevel))
                    {
                        // Bits fill from the high end: col 0 sets 0x80 in byte 0, and col 9 sets
                        // 0x40 in byte 1. Those pixels get whiteColor.
                        colorData[row * target.Stride + col / 8] |= (byte)(0x80 >> (col % 8));
                    }
                }
            }

            Marshal.Copy(colorData, 0, target.Scan0, colorData.Length);
            result.UnlockBits(target);
            return result;
        }

        public Bitmap RotateImage(Bitmap image, int angle)
        {
            // The image is cloned so the caller's bitmap is never changed; the clone is returned
            // even for 0 degrees.
            var rotated = (Bitmap)image.Clone();
            // This normalizes negative and large angles: -90 gives (-90 % 360 + 360) % 360 = 270,
            // and 450 gives 90.
            switch ((angle % 360 + 360) % 360)
            {
                case 0:
                    break;
                case 90:
                    rotated.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
                case 180:
                    rotated.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                case 270:
                    rotated.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
                default:
                    // The clone is freed before throwing, since no caller receives it.
                    rotated.Dispose();
                    throw new ArgumentOutOfRangeException(nameof(angle), angle, "Only multiples of 90 degrees are supported.");
            }

            return rotated;
        }

        /// <summary>
        /// Decompresses the stored pixel data and creates an empty bitmap of the given format at
        /// the resolution's dpi to take it.
        /// </summary>
        protected (Bitmap Image, byte[] Data) CreateBitmap(byte[] imageData, int imageWidth, int imageHeight, PixelFormat pixelFormat, IResolution resolution)
        {
            var data = _imageCompressor.Decompress(imageData);
            var image = new Bitmap(imageWidth, imageHeight, pixelFormat);
            image.SetResolution((float)resolution.DotsPerInch, (float)resolution.DotsPerInch);
            return (image, data);
        }

        private static bool IsBlack(int r, int g, int b, int a, int blackLevel)
        {
            // The pixel is laid over white first, so transparent parts of a canvas count as white.
            // The channels are then weighted 0.30 R, 0.59 G and 0.11 B.
            var linearIntensity = (r * 0.30 + g * 0.59 + b * 0.11) * a / 255 + 255.0 * (255 - a) / 255;
            // Worked example: opaque red (255, 0, 0, 255) gives 76.5, which is black at 172. The
            // same red at alpha 0 gives 255, which is white.
            return linearIntensity < blackLevel;
        }
    }
}
