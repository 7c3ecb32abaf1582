/*
 * Wraps GZip compression of byte arrays and the UTF-8 conversion between text and bytes used for
 * the cloud payload.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Ralsalor.Cloud.Services
{
    public class CloudCompressorService : ICloudCompressorService
    {
        public byte[] Compress(byte[] input)
        {
            using (var inputStream = new MemoryStream(input))
            using (var outputStream = new MemoryStream())
            {
                // The GZipStream is disposed before ToArray so that it writes its final block and
                // footer into the output. Reading earlier would give an incomplete archive.
                using (var stream = new GZipStream(outputStream, CompressionMode.Compress))
                {
                    inputStream.CopyTo(stream);
                }
                return outputStream.ToArray();
            }
        }

        public byte[] Decompress(byte[] input)
        {
            using (var inputStream = new MemoryStream(input))
            using (var outputStream = new MemoryStream())
            {
                // Input that is not GZip data makes the read throw InvalidDataException.
                using (var stream = new GZipStream(inputStream, CompressionMode.Decompress))
                {
                    stream.CopyTo(outputStream);
                }
                return outputStream.ToArray();
            }
        }

        public byte[] ToRawBytes(string input)
        {
            return Encoding.UTF8.GetBytes(input);
        }

        public string FromRawBytes(byte[] input)
        {
            return Encoding.UTF8.GetString(input);
        }
    }
}
