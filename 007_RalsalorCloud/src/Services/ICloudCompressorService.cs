/*
 * Declares byte compression and decompression, plus conversion between strings and raw bytes.
 */
namespace Ralsalor.Cloud.Services
{
    public interface ICloudCompressorService
    {
        byte[] Compress(byte[] input);
        byte[] Decompress(byte[] input);
        byte[] ToRawBytes(string input);
        string FromRawBytes(byte[] input);
    }
}
