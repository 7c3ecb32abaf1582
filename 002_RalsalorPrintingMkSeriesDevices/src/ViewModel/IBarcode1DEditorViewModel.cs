using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// Defines properties and methods for functionalities relative to 1D barcode editor.
    /// </summary>
    public interface IBarcode1DEditorViewModel : IBarcodeTypeViewModel
    {
        /// <summary>
        /// Switches for showing the checksum and the human-readable text.
        /// </summary>
        bool ShowChecksum { get; set; }
        bool ShowText { get; set; }
    }
}
