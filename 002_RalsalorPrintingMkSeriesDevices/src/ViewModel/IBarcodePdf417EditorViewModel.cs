using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// Defines properties and methods for functionalities relative to PDF-417 editor.
    /// </summary>
    public interface IBarcodePdf417EditorViewModel : IBarcodeTypeViewModel
    {
        /// <summary>
        /// The narrow element width drives the PDF417 size calculations.
        /// </summary>
        int NarrowElement { get; set; }
        int ErrorCorrectionLevel { get; set; }
        /// <summary>
        /// Encoding options, mirroring the QR editor.
        /// </summary>
        bool DisableEci { get; set; }
        bool UseUtf8 { get; set; }
    }
}
