namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Compresser of bitmaps.
    /// </summary>
    public interface IImageCompressor
    {
        /// <summary>
        /// Compresses bitmap data.
        /// </summary>
        /// <param name="bitmapData">Bitmap data to be compressed.</param>
        /// <returns>Compressed bitmap data.</returns>
        byte[] Compress(byte[] bitmapData);

        /// <summary>
        /// Decompresses bitmap data.
        /// </summary>
        /// <param name="compressedBitmap">Compressed bitmap data.</param>
        /// <returns>Decompressed bitmap data.</returns>
        byte[] Decompress(byte[] compressedBitmap);
    }
}
