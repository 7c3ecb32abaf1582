/*
 * QR code settings that add error correction level, ECI and UTF-8 switches, quiet zone, symbol
 * version and module size to the shared barcode fields. Clone keeps the Id and copies through
 * CopySettingsTo, which runs the base barcode copy before these six values.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class QrCodeSettings : BarcodeSettings, IQrCodeSettings
    {
        public override object Clone()
        {
            var res = new QrCodeSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public bool DisableEci { get; set; }
        
        public bool UseUtf8 { get; set; }


        public int QuietZone { get; set; }
        
        /// <summary>
        /// A plain integer that is unrelated to the System.Version returned by MinimalValidVersion;
        /// inside this class, the name Version refers to this property.
        /// </summary>
        public int Version { get; set; }


        public int ModuleSize { get; set; }

        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        public void CopySettingsTo(IQrCodeSettings target)
        {
            base.CopySettingsTo(target);
            target.ErrorCorrectionLevel = ErrorCorrectionLevel;
            target.DisableEci = DisableEci;
            target.QuietZone = QuietZone;
            target.UseUtf8 = UseUtf8;
            target.Version = Version;
            target.ModuleSize = ModuleSize;
        }
    }
}
