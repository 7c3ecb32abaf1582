using System.Drawing;
using Ralsalor.Common.Models;

namespace Ralsalor.Rendering.Drawing
{
    /// <summary>
    /// Converts between GDI+ bitmaps, PNG bytes and the compressed pixel data that image
    /// components store.
    /// </summary>
    public interface IBasicImageConverter
    {
        /// <summary>
        /// Encodes the bitmap as PNG.
        /// </summary>
        byte[] BitmapToBytes(Bitmap bitmap);

        Bitmap GetBitmapFromFile(string filePath);

        /// <summary>
        /// Builds a 1 bpp bitmap from compressed 1-bit rows; clear bits take the foreground colour,
        /// set bits stay transparent.
        /// </summary>
        Bitmap ColorsBitsToBitmap(byte[] imageData, int imageWidth, int imageHeight, Color foregroundColor, IResolution resolution);

        /// <summary>
        /// Redraws the bitmap at width by height pixels as 32 bpp ARGB at the given resolution.
        /// </summary>
        Bitmap ResizeAndStandardizeBitmapToRequestedDpi32Bpp(Bitmap bitmap, int width, int height, IResolution resolution);

        Bitmap ConvertStandardizedBitmapToBlackAndWhite(Bitmap sourceImage, Color whiteColor, IResolution resolution);

        /// <summary>
        /// Pixels darker than blackSamplingLevel (0 to 255) become black, the others whiteColor.
        /// </summary>
        Bitmap ConvertStandardizedBitmapToBlackAndWhite(Bitmap sourceImage, Color whiteColor, int blackSamplingLevel, IResolution resolution);

        /// <summary>
        /// Returns a copy turned clockwise by a multiple of 90 degrees.
        /// </summary>
        Bitmap RotateImage(Bitmap image, int angle);
    }
}
