/*
 * Builds a WPF BitmapImage from an array of bytes.
 */
using System.Windows.Media.Imaging;

namespace Ralsalor.Business.Service
{
    public interface IBitmapImageFactory
    {
        BitmapImage CreateFor(byte[] byteArray);
    }
}
