using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// QR code editor options.
    /// </summary>
    public interface IBarcodeQrEditorViewModel : IBarcodeTypeViewModel
    {
        /// <summary>
        /// Disable (true)/Enable (false) Extended Character Interpretation
        /// </summary>
        bool DisableEci { get; set; }
        /// <summary>
        /// Use UTF-8 for encoding messages
        /// </summary>
        bool UseUtf8 { get; set; }
        /// <summary>
        /// Quiet zone size in number of barecode/qr code elements
        /// </summary>
        int QuietZoneSize { get; set; }
        /// <summary>
        /// Level of error correction in qrcode.
        /// </summary>
        QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
    }
}
