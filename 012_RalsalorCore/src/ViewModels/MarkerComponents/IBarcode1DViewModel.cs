/*
 * One-dimensional barcode options: render checksum, show checksum and show text.
 */
namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public interface IBarcode1DViewModel : IBarcodeViewModel
    {
        bool RenderChecksum { get; set; }

        bool ShowChecksum { get; set; }

        bool ShowText { get; set; }
    }
}
