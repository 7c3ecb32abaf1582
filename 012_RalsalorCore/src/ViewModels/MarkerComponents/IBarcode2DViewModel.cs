/*
 * Barcode view model that also exposes a settable WPF BitmapImage for its image data.
 */
using System.Windows.Media.Imaging;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public interface IBarcode2DViewModel : IBarcodeViewModel
    {
        BitmapImage ImageData { get; set; }
    }
}
