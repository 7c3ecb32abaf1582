using Newtonsoft.Json;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// QR code settings: encoding, quiet zone width and error correction level.
    /// </summary>
    public interface IQrCodeSettings : IBarcodeSettings
    {
        bool DisableEci { get; set; }
        bool UseUtf8 { get; set; }
        /// <summary>
        /// Blank margin around the symbol, needed for scanners to find it.
        /// </summary>
        int QuietZone { get; set; }

        QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        /// <summary>
        /// Kopiuje ustawienia do innego obiektu
        /// </summary>
        /// <param name="target">Obiekt docelowy</param>
        void CopySettingsTo(IQrCodeSettings target);
    }
}
