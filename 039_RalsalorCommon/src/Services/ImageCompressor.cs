/*
 * Compresses and decompresses bitmap bytes as raw Deflate data, with no zlib or gzip header.
 */
using System.IO;
using System.IO.Compression;

namespace Ralsalor.Common.Services
{
    public class ImageCompressor : IImageCompressor
    {
        public byte[] Compress(byte[] bitmapData)
        {
            using (var inputStream = new MemoryStream(bitmapData))
            using (var resultStream = new MemoryStream())
            {
                // Disposing the DeflateStream writes its final block before ToArray reads the
                // buffer. MemoryStream.ToArray still works after the stream has been closed.
                using (var zipStream = new DeflateStream(resultStream, CompressionMode.Compress))
                {
                    inputStream.CopyTo(zipStream);
                }

                return resultStream.ToArray();
            }
        }

        public byte[] Decompress(byte[] compressedBitmap)
        {
            using (var resultStream = new MemoryStream())
            using (var inputStream = new MemoryStream(compressedBitmap))
            {
                // Input that is not valid Deflate data throws InvalidDataException.
                using (var zipStream = new DeflateStream(inputStream, CompressionMode.Decompress))
                {
                    zipStream.CopyTo(resultStream);
                }
                
                return resultStream.ToArray();
            }
        }
    }
}
