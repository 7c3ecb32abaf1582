/*
 * Turns raw image bytes into a WPF BitmapImage by handing the array straight to the injected image
 * converter, adding no checks of its own.
 */
using System.Windows.Media.Imaging;
using Ralsalor.Business.Service;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Factories
{
    public class BitmapImageFactory : IBitmapImageFactory
    {
        private readonly IImageConverter _imageConverter;

        public BitmapImageFactory(IImageConverter imageConverter)
        {
            _imageConverter = imageConverter;
        }

        public BitmapImage CreateFor(byte[] byteArray)
        {
            return _imageConverter.ByteArrayToBitmapImage(byteArray);
        }
    }
}
