/*
 * Moves images between files, GDI+ bitmaps, byte arrays, color-bit arrays and WPF BitmapImage
 * objects. It also reduces standardized bitmaps to black and white against a chosen white color.
 */
using System.Drawing;
using System.Windows.Media.Imaging;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IImageConverter
    {
        Bitmap GetBitmapFromFile(string filePath);
        
        /// <summary>
        /// Source image must be in standarized State (DPI = 300, 24 BPP)
        /// </summary>
        Bitmap ConvertStandarizedBitmapToBlackAndWhite(Bitmap sourceImage, Color whiteColor);

        /// <summary>
        /// This overload adds a black sampling level to the black-and-white conversion.
        /// </summary>
        Bitmap ConvertStandarizedBitmapToBlackAndWhite(
            Bitmap sourceImage,
            Color whiteColor, 
            int blackSamplingLevel);

        byte[] BitmapToBytes(Bitmap bitmap);
        byte[] BitmapToColorBits(Bitmap bitmap);

        /// <summary>
        /// Produces the standardized 300 DPI, 24 BPP form that the black-and-white conversions
        /// require as input.
        /// </summary>
        Bitmap ResizeAndStandarizeBitmapTo300Dpi24Bpp(Bitmap unstandarizedBitmap, int width, int height);

        /// <summary>
        /// Color-bit input carries no size of its own, so the image width and height must be passed
        /// in with it.
        /// </summary>
        BitmapImage ColorsBitsToBitmapImage(byte[] imageData, int imageWidth, int imageHeight, Color foregroudColor);

        Bitmap ColorsBitsToBitmap(byte[] imageData, int imageWidth, int imageHeight, Color foregroudColor);

        BitmapImage ByteArrayToBitmapImage(byte[] imageData);
    }
}
