/*
 * Barcode shown as an image, with bitmap data and a byte array that can be set.
 */
using System.Windows.Media.Imaging;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public interface IBarcodeImageViewModel : IBarcodeViewModel
    {
        BitmapImage ImageData { get; }

        byte[] ImageByteArray { get; set; }
    }
}
