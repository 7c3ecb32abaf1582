/*
 * QR code settings: ECI and UTF-8 switches, quiet zone, an integer symbol version, module size and
 * an enum error correction level, reported as SettingsType.BarcodeQr.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudQrCodeSettings : CloudBarcodeSettings, Abstract.ICloudQrCodeSettings
    {
        public bool DisableEci { get; set; }
        public bool UseUtf8 { get; set; }
        public int QuietZone { get; set; }
        public int Version { get; set; }
        public int ModuleSize { get; set; }

        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        public override SettingsType Type => SettingsType.BarcodeQr;
    }
}
