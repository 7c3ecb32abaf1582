/*
 * Cloud QR settings: ECI and UTF-8 switches, quiet zone, version, module size, and error
 * correction as QrCodeErrorCorrectionLevel, whose values start at 1.
 */
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudQrCodeSettings : ICloudBarcodeSettings
    {
        bool DisableEci { get; set; }
        bool UseUtf8 { get; set; }
        int QuietZone { get; set; }
        int Version { get; set; }
        int ModuleSize { get; set; }
        QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
    }
}
