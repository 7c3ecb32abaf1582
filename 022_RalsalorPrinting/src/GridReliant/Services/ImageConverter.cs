/*
 * Converts image data between GDI+ Bitmap objects and WPF BitmapImage objects, on top of
 * BasicImageConverter. Byte arrays are decoded directly. Bitmaps, including ones the base class
 * builds from raw color bits, are first encoded as PNG into a memory stream and then decoded.
 * Every BitmapImage is loaded in full and frozen before its stream is disposed.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Rendering.Drawing;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class ImageConverter : BasicImageConverter, IImageConverter
    {
        public ImageConverter(IImageCompressor imageCompressor) : base(imageCompressor)
        {
        }

        public BitmapImage ByteArrayToBitmapImage(byte[] imageData)
        {
            BitmapImage bitmapImage = new BitmapImage();
            using (MemoryStream memoryStream = new MemoryStream(imageData))
            {
                bitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole stream, which is why the stream can be
                // disposed when the using block ends.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();
                // Freeze makes the image read-only, so it can be used from threads other than the
                // one that created it.
                bitmapImage.Freeze();
            }
            
            return bitmapImage;
        }

        public BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            BitmapImage bitmapImage = new BitmapImage();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                bitmap.Save(memoryStream, ImageFormat.Png);
                // Save leaves the position at the end of the written PNG, so it is rewound for the
                // decoder to read from the start.
                memoryStream.Position = 0;
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }
            
            return bitmapImage;
        }

        public BitmapImage ColorsBitsToBitmapImage(byte[] imageData, int imageWidth, int imageHeight, Color foregroundColor, IResolution resolution)
        {
            // The base class builds the Bitmap from the raw bits using the foreground color and
            // resolution.
            Bitmap bitmap = ColorsBitsToBitmap(imageData, imageWidth, imageHeight, foregroundColor, resolution);
            BitmapImage bitmapImage = new BitmapImage();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                bitmap.Save(memoryStream, ImageFormat.Png);
                memoryStream.Position = 0;
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }
            
            return bitmapImage;
        }

        public BitmapImage ColorsBitsToColorBitmapImage(byte[] imageData, int imageWidth, int imageHeight, IResolution resolution)
        {
            var bitmap = ColorsBitsToColorBitmap(imageData, imageWidth, imageHeight, resolution);
            BitmapImage bitmapImage = new BitmapImage();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                bitmap.Save(memoryStream, ImageFormat.Png);
                memoryStream.Position = 0;
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            }
            
            return bitmapImage;
        }

        public Bitmap ColorsBitsToColorBitmap(byte[] imageData, int imageWidth, int imageHeight, IResolution resolution)
        {
            // The base class is asked for a 32 bits per pixel ARGB image plus its pixel data, and
            // FromRawImageData then writes that data into the image.
            var bitmapInfo = CreateBitmap(imageData, imageWidth, imageHeight, PixelFormat.Format32bppArgb, resolution);
            return FromRawImageData(bitmapInfo.Image, bitmapInfo.Data);
        }

        private static Bitmap FromRawImageData(Bitmap image, byte[] data)
        {
            // The whole image is locked in its own pixel format and the data is copied in from the
            // first scan line onward. The data must therefore already match the bitmap's stride
            // layout and be no longer than the locked buffer.
            var sourceData = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadWrite, image.PixelFormat);
            Marshal.Copy(data, 0, sourceData.Scan0, data.Length);
            image.UnlockBits(sourceData);
            return image;
        }
    }
}
