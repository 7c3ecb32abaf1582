/*
 * Converts images between GDI+ bitmaps, WPF BitmapImages, PNG bytes and a compressed raw pixel
 * format. BitmapToColorBits produces the compressed format: the bitmap's locked pixel rows, padded
 * to the stride and Deflate-compressed. ColorsBitsToBitmap reads that format back as a 1 bpp
 * indexed image, with the foreground colour at the black index and transparency at the white
 * index. On import, an image is redrawn into a 24 bpp, 300 dpi bitmap, then thresholded to 1 bpp.
 * Each pixel's weighted intensity is compared with a black sampling level, and eight pixels are
 * packed per byte, leftmost pixel in the highest bit.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.IO;
    using System.IO.Compression;
    using System.Runtime.InteropServices;
    using System.Windows.Media.Imaging;
    using Color = System.Drawing.Color;
    using PixelFormat = System.Drawing.Imaging.PixelFormat;

    public class ImageConverter : IImageConverter
    {
        /// <summary>
        /// A pixel below the threshold is written as bit 0, so it takes this palette entry; a pixel
        /// at or above the threshold is written as bit 1 and takes WhiteIndex.
        /// </summary>
        private const int BlackIndex = 0;
        private const int WhiteIndex = 1;

        public byte[] BitmapToBytes(Bitmap bitmap)
        {
            using(var ms = new MemoryStream())
            {
                // PNG is lossless, so the bytes decode back to the same pixels.
                bitmap.Save(ms, ImageFormat.Png);

                return ms.ToArray();
            }
        }

        public BitmapImage ByteArrayToBitmapImage(byte[] imageData)
        {
            var bitmapImage = new BitmapImage();

            using(var ms = new MemoryStream(imageData))
            {
                bitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole stream, so the image no longer needs the
                // MemoryStream disposed at the end of the using block. Freeze lets the image be
                // used from threads other than the creating one.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }

            return bitmapImage;
        }

        public BitmapImage ColorsBitsToBitmapImage(byte[] imageData, int imageWidth, int imageHeight, Color foregroudColor)
        {
            var bmp = ColorsBitsToBitmap(imageData, imageWidth, imageHeight, foregroudColor);

            var bitmapImage = new BitmapImage();

            using(var ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                // Save leaves the position at the end of the stream; without this rewind the
                // BitmapImage would read no data.
                ms.Position = 0;

                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }

            return bitmapImage;
        }

        public Bitmap ColorsBitsToBitmap(byte[] imageData, int imageWidth, int imageHeight, Color foregroudColor)
        {
            byte[] decompressedData;
            // The whole Deflate payload is inflated into memory before the bitmap is built,
            // because the pixel copy below needs one contiguous array.
            using(var decompressedMs = new MemoryStream())
            using(var compressed = new MemoryStream(imageData))
            using(var decompression = new DeflateStream(compressed, CompressionMode.Decompress))
            {
                decompression.CopyTo(decompressedMs);
                decompressedData = decompressedMs.ToArray();
            }

            // The inflated bytes are copied raw, so they must already be 1 bpp rows padded to this
            // bitmap's stride, at most stride × height bytes. Data from a 1 bpp bitmap of the same
            // width and height satisfies that.
            var bmp = new Bitmap(imageWidth, imageHeight, PixelFormat.Format1bppIndexed);
            bmp.SetResolution(300, 300);
            var colorPallete = bmp.Palette;
            colorPallete.Entries[BlackIndex] = foregroudColor;
            // Bits of 1 are transparent, so only pixels with bit 0 show the foreground colour.
            colorPallete.Entries[WhiteIndex] = Color.Transparent;
            bmp.Palette = colorPallete;
            var bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, bmp.PixelFormat);
            Marshal.Copy(decompressedData, 0, bmpData.Scan0, decompressedData.Length);
            bmp.UnlockBits(bmpData);

            return bmp;
        }

        public byte[] BitmapToColorBits(Bitmap bitmap)
        {
            byte[] imageColorBits;

            // The payload is the bitmap's own raw bytes, whatever its pixel format.
            // ColorsBitsToBitmap can only read it back correctly when the source was 1 bpp
            // indexed.
            using(var ms = new MemoryStream(ToByteArray(bitmap)))
            using(var memStream = new MemoryStream())
            {
                // Disposing the DeflateStream writes the final compressed block into memStream, so
                // ToArray must come after this inner using; a closed MemoryStream still supports
                // ToArray.
                using(var compressionStream = new DeflateStream(memStream, CompressionMode.Compress))
                {
                    ms.CopyTo(compressionStream);
                }
                imageColorBits = memStream.ToArray();
            }

            return imageColorBits;
        }

        public Bitmap ResizeAndStandarizeBitmapTo300Dpi24Bpp(Bitmap unstandarizedBitmap, int width, int height)
        {
            // ConvertColorData reads three bytes per pixel, and a fixed 24 bpp target guarantees
            // that layout.
            var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            bmp.SetResolution(300, 300);

            using(var gfx = Graphics.FromImage(bmp))
            {
                gfx.PageUnit = GraphicsUnit.Pixel;
                gfx.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;

                // Nearest-neighbour sampling with a half-pixel offset copies source pixels without
                // blending them, so edges stay hard for the later black-and-white threshold.
                gfx.InterpolationMode = InterpolationMode.NearestNeighbor;
                gfx.PixelOffsetMode = PixelOffsetMode.Half;

                gfx.DrawImage(unstandarizedBitmap, new Rectangle(0, 0, width, height));
            }

            return bmp;
        }

        public Bitmap GetBitmapFromFile(string filePath)
        {
            return new Bitmap(filePath);
        }

        public Bitmap ConvertStandarizedBitmapToBlackAndWhite(Bitmap sourceImage, Color whiteColor)
        {
            // Uses a default black sampling level of 172. A pixel whose weighted intensity is
            // below 172 becomes black.
            return ConvertStandarizedBitmapToBlackAndWhite(sourceImage, whiteColor, 172);
        }

        public Bitmap ConvertStandarizedBitmapToBlackAndWhite(Bitmap sourceImage, Color whiteColor, int blackSamplingLevel)
        {
            // The source must be 24 bpp, as ResizeAndStandarizeBitmapTo300Dpi24Bpp produces,
            // because the conversion reads pixels as B, G, R triples.
            var rgbValues = ToByteArray(sourceImage);
            var convertedImage = new Bitmap(sourceImage.Width, sourceImage.Height, PixelFormat.Format1bppIndexed);
            convertedImage.SetResolution(300, 300);
            var palette = convertedImage.Palette;
            palette.Entries[BlackIndex] = Color.Black;
            // Bits of 1 take whiteColor, so passing Color.Transparent makes light areas
            // see-through.
            palette.Entries[WhiteIndex] = whiteColor;
            convertedImage.Palette = palette;

            var data = convertedImage.LockBits(new Rectangle(0, 0, convertedImage.Width, convertedImage.Height), ImageLockMode.ReadWrite, convertedImage.PixelFormat);

            var colorData = ConvertColorData(rgbValues, data, blackSamplingLevel);

            Marshal.Copy(colorData, 0, data.Scan0, colorData.Length);
            convertedImage.UnlockBits(data);

            return convertedImage;
        }

        private static byte[] ConvertColorData(IList<byte> rgbValues, BitmapData data, int blackLevel)
        {
            var columsCount = data.Width;
            var stride = data.Stride;
            var rowsCount = data.Height;
            // The input row length comes from dividing the total buffer by the row count. That
            // equals the 24 bpp stride because ToByteArray copies |stride| × height bytes. For
            // example, a width of 10 gives 30 pixel bytes padded to a stride of 32.
            var inputbytesPerLine = rgbValues.Count / rowsCount;
            var colorData = new byte[data.Stride * data.Height];
            var columsSize = columsCount * 3;

            for(var row = 0; row < rowsCount; row++)
            {
                // Each step covers 24 input bytes, which is eight pixels and one output byte. For
                // a width of 10, columsSize is 30, so col takes the values 0 and 24. The second
                // output byte then holds only pixels 8 and 9.
                for(var col = 0; col < columsSize; col += 3 * 8)
                {
                    var offset = row * inputbytesPerLine + col;
                    // The output index skips this row's stride-padded start, then advances one
                    // byte per group of eight pixels: col / 24.
                    var dataIndex = row * stride + col / (3 * 8);

                    SetColorIndexesByte(rgbValues, dataIndex, col, columsCount, offset, colorData, blackLevel);
                }
            }

            return colorData;
        }

        private static void SetColorIndexesByte(IList<byte> rgbValues, int index, int col, int width, int offset, IList<byte> colorData, int blackLevel)
        {
            byte byteBuilder = 0;
            for(var shift = 0; shift < 8; shift++)
            {
                // Bits past the image width are left as 0 in the last byte of a row. Those padding
                // bits lie outside the image and are not shown.
                if((col / 3 + shift) >= width)
                {
                    continue;
                }

                var colorIndex = CalculateColorIndex(rgbValues, offset + shift * 3, blackLevel);
                // Subtraction binds tighter than shift, so the pixel goes into bit 7 - shift. The
                // leftmost pixel therefore lands in the highest bit, as Format1bppIndexed expects.
                byteBuilder |= (byte)(colorIndex << 7 - shift);
            }
            colorData[index] = byteBuilder;
        }

        private static int CalculateColorIndex(IList<byte> rgbValues, int offset, int blackLevel)
        {
            // GDI+ stores 24 bpp pixels in blue, green, red order, so red is the third byte.
            var b = rgbValues[offset];
            var g = rgbValues[offset + 1];
            var r = rgbValues[offset + 2];

            return ToBlackOrWhiteColorIndex(r, g, b, blackLevel);
        }

        private static int ToBlackOrWhiteColorIndex(int r, int g, int b, int blackLevel)
        {
            // Weighted intensity ranges from 0 to 255. Pure red gives 255 × 0.30 = 76.5, which is
            // below 172, so it becomes black. White gives 255, so it stays white.
            var linearIntensity = r * 0.30 + g * 0.59 + b * 0.11;
            return linearIntensity < blackLevel ? BlackIndex : WhiteIndex;
        }

        private static byte[] ToByteArray(Bitmap src)
        {
            var rect = new Rectangle(0, 0, src.Width, src.Height);
            // The lock uses the source's own pixel format, so the returned bytes are laid out in
            // that format.
            var bmpData = src.LockBits(rect, ImageLockMode.ReadOnly, src.PixelFormat);

            var pointer = bmpData.Scan0;
            // Whole padded rows are copied, |stride| × height bytes, so row padding is part of the
            // returned array.
            var numBytes = Math.Abs(bmpData.Stride) * src.Height;

            var rgbValues = new byte[numBytes];

            Marshal.Copy(pointer, rgbValues, 0, numBytes);

            src.UnlockBits(bmpData);

            return rgbValues;
        }
    }
}
