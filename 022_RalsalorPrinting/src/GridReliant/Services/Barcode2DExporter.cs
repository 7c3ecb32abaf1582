/*
 * Turns barcode content into printable output in two forms, both built on ZXing's pixel-data
 * writer through GenerateBarcodeRendering. ExportToPng yields a bitmap tagged with the target DPI,
 * which CenterBitmap then places on a canvas of the requested size. ExportToColorBytes instead
 * packs the rendering into one bit per pixel, centered in rows padded to 32-bit boundaries, and
 * returns it Deflate-compressed. Both paths support negative (inverted) output.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using Common.Models;
    using ZXing;
    using ZXing.Common;
    using ZXing.Rendering;

    public class Barcode2DExporter : I2DBarcodeExporter
    {
        /// <summary>
        /// In packed output a pixel whose first channel is 0 becomes bit 0 and any other value bit
        /// 1; WhitePixelValue is a byte of all 1 bits.
        /// </summary>
        private const int BlackPixelBit = 0;
        private const int WhitePixelBit = 1;
        private const byte WhitePixelValue = 255;

        public Bitmap ExportToPng(BarcodeFormat barcodeFormat, EncodingOptions options, string content, bool isNegative, IResolution resolution)
        {
            var rendering = GenerateBarcodeRendering(barcodeFormat, options, content);
            // Inversion works on the raw buffer of four bytes per pixel: every byte except the
            // fourth of each pixel is set to 255 if it was 0 and to 0 otherwise, so any non-zero
            // grey also ends up black.
            if (isNegative)
            {
                for (var i = 0; i < rendering.Pixels.Length; i++)
                {
                    if (i % 4 != 3)
                    {
                        rendering.Pixels[i] = rendering.Pixels[i] == 0 ? WhitePixelValue : (byte)0;
                    }
                }
            }

            // SetResolution only changes the DPI metadata, not the pixel size.
            var dpi = (float)resolution.DotsPerInch;
            var bitmap = rendering.ToBitmap();
            bitmap.SetResolution(dpi, dpi);
            return bitmap;
        }

        private static PixelData GenerateBarcodeRendering(BarcodeFormat barcodeFormat, EncodingOptions options, string content)
        {
            var barcodeWriter = new BarcodeWriterPixelData { Format = barcodeFormat, Options = options };
            return barcodeWriter.Write(content);
        }

        public Bitmap CenterBitmap(Bitmap barcodeContent, int barcodeWidth, int barcodeHeight, bool isNegative, IResolution resolution)
        {
            // Integer halves of the size difference, e.g. a 90-pixel barcode on a 100-pixel canvas
            // gets offset 5; a barcode larger than the canvas gets a negative offset and is
            // clipped on both sides.
            var offsetY = (barcodeHeight - barcodeContent.Height) / 2;
            var offsetX = (barcodeWidth - barcodeContent.Width) / 2;

            var dpi = (float)resolution.DotsPerInch;

            var result = new Bitmap(barcodeWidth, barcodeHeight, PixelFormat.Format32bppArgb);
            result.SetResolution(dpi, dpi);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.PageUnit = GraphicsUnit.Pixel;
                // The background matches the barcode's inverted quiet area, black for negative
                // output.
                graphics.Clear(isNegative ? Color.Black : Color.White);
                graphics.DrawImage(barcodeContent, new Point(offsetX, offsetY));
            }

            return result;
        }

        public byte[] ExportToColorBytes(BarcodeFormat barcodeFormat, EncodingOptions options, string content,
            int barcodeWidth, int barcodeHeight, bool isNegative)
        {
            var barcodeRendering = GenerateBarcodeRendering(barcodeFormat, options, content);

            var width = barcodeRendering.Width;
            var height = barcodeRendering.Height;
            // Bytes per rendered row, i.e. the rendering width times four.
            var pixelStride = barcodeRendering.Pixels.Length / height;

            const int bitsPerByte = 8;
            const int bytesWidth = 4;
            const int bitsWidth = 32;
            const int pixelBytes = 4;

            // Output rows are rounded up to whole 32-bit words: a barcodeWidth of 100 gives
            // ceil(100/32) = 4 words, 16 bytes per line.
            var bytesPerLine = (int)System.Math.Ceiling(barcodeWidth / (double)bitsWidth) * bytesWidth;

            var offsetY = (barcodeHeight - height) / 2;
            var offsetX = (barcodeWidth - width) / 2;

            // All bits start at 1 (white), so everything outside the barcode stays white until the
            // padding is cleared below.
            var byteList = Enumerable.Repeat(WhitePixelValue, bytesPerLine * barcodeHeight).ToArray();


            // Padding bits at the end of each row: for width 100 it is (32 - 4) % 32 = 28, and for
            // a width that is a multiple of 32 it is 0.
            var shift = (bitsWidth - barcodeWidth % bitsWidth) % bitsWidth;
            // Rounds the start column down to a multiple of 8 so packing stays byte-aligned;
            // offsetX 10 gives 8, and offsetX 0 gives 0 because C# integer division truncates
            // toward zero. Columns before offsetX in that first byte are left white by
            // PackBarcodeRow.
            var leftBorder = ((offsetX - 1) / bitsPerByte) * bitsPerByte;
            var right = offsetX + width;
            for (var y = offsetY; y < offsetY + height; y++)
            {
                for (var x = leftBorder; x < right; x += bitsPerByte)
                {
                    // Byte offset in the rendering for output column x on this row; PackBarcodeRow
                    // subtracts offsetX * 4 to map it back to the rendering's own column.
                    var index = (y - offsetY) * pixelStride + x * pixelBytes;
                    var byteIndex = y * bytesPerLine + x / bitsPerByte;

                    PackBarcodeRow(barcodeRendering.Pixels, byteIndex, x, width, index, offsetX, byteList);
                }
            }

            // Clears the padding bits of every row, from the last byte backwards 8 bits at a time.
            // For shift 28 the masks 255<<28, 255<<20 and 255<<12 all truncate to byte 0, then
            // 255<<4 gives 0xF0, so the last three bytes become 0 and the fourth-last keeps only
            // its top four data bits.
            var last = 1;
            for (var k = shift; k > 0; k -= bitsPerByte)
            {
                var mask = (byte)(WhitePixelValue << k);

                for (var line = 0; line < barcodeHeight; line++)
                {
                    var lastIndex = (line + 1) * bytesPerLine - last;
                    byteList[lastIndex] = (byte)(byteList[lastIndex] & mask);
                }

                last++;
            }

            // Inversion runs after packing and padding, so it flips every bit, padding included.
            if (isNegative)
            {
                for (var i = 0; i < byteList.Length; i++)
                {
                    byteList[i] = (byte)~byteList[i];
                }
            }

            return CompressByteList(byteList);
        }

        private static byte[] CompressByteList(byte[] input)
        {
            using (var source = new MemoryStream(input))
            using (var memoryStream = new MemoryStream())
            {
                // The DeflateStream must be disposed before ToArray so its final block is flushed
                // into memoryStream; the result is raw Deflate data with no zlib or gzip header.
                using (var deflateStream = new DeflateStream(memoryStream, CompressionMode.Compress))
                {
                    source.CopyTo(deflateStream);
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Packs eight output columns starting at x into one byte and stores it at
        /// barcodeBits[index]; pixelNumber is the caller's rendering offset for column x.
        /// </summary>
        private static void PackBarcodeRow(System.Collections.Generic.IList<byte> pixelData, int index, int x, int width,
            int pixelNumber, int offsetX, System.Collections.Generic.IList<byte> barcodeBits)
        {
            byte packedByte = 0;
            for (var i = 0; i < 8; i++)
            {
                var pixelBit = WhitePixelBit;
                // Only columns inside offsetX up to offsetX + width read the rendering; the rest
                // stay white.
                if (x + i >= offsetX && x - offsetX + i < width)
                {
                    // Equals the row start plus (x + i - offsetX) * 4, the first byte of rendered
                    // pixel x + i - offsetX.
                    var pixelIndex = pixelNumber - offsetX * 4 + i * 4;
                    pixelBit = pixelData[pixelIndex] == 0 ? BlackPixelBit : WhitePixelBit;
                }

                // i = 0 lands in bit 7, so the leftmost pixel is the most significant bit.
                packedByte = (byte)(packedByte | pixelBit << (7 - i));
            }

            barcodeBits[index] = packedByte;
        }
    }
}
