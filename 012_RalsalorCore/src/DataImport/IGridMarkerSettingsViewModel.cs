/*
 * Adds cell geometry, of which only Top is settable, and a barcode-cell flag.
 */
namespace Ralsalor.Core.DataImport
{
    public interface IGridMarkerSettingsViewModel : IMarkerSettingsViewModel
    {
        int Height { get; }
        int Left { get; }
        int Top { get; set; }
        int Width { get; }
        bool IsBarcodeCell { get; }
    }
}
