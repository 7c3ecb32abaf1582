/*
 * Pairs an image's width and height with its raw byte data; the constructor stores the given array
 * reference without copying it.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public class ImageDescription
    {
        public ImageDescription(int imageWidth, int imageHeight, byte[] imageData)
        {
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
            ImageData = imageData;
        }

        public int ImageWidth { get; }

        public int ImageHeight { get; }

        public byte[] ImageData { get; }
    }
}
