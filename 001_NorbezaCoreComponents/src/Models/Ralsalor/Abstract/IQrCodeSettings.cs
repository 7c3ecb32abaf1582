/*
 * Ralsalor QR settings: ECI and UTF-8 switches, quiet zone, version, module size and
 * QrCodeErrorCorrectionLevel, the same members as the cloud QR interface, plus CopySettingsTo.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IQrCodeSettings : IBarcodeSettings
    {
        bool DisableEci { get; set; }
        bool UseUtf8 { get; set; }
        int QuietZone { get; set; }
        int Version { get; set; }
        int ModuleSize { get; set; }
        QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
        void CopySettingsTo(IQrCodeSettings target);
    }
}
