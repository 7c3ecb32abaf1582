/*
 * Holds QR code options (ECI toggle, UTF-8 use, quiet zone, error correction level) on top of the
 * shared barcode settings and ties them to the 2D barcode view model. Clone builds a new instance
 * with the same Id and fills it through CopySettingsTo.
 */
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System;

namespace Ralsalor.Markers.Components.Settings
{
    public class QrCodeSettings : BarcodeSettings, IQrCodeSettings
    {
        /// <summary>
        /// Kept out of JSON because it is fixed per class rather than stored data.
        /// </summary>
        [JsonIgnore]
        public override Type ViewModelType
        {
            get
            {
                return typeof(IBarcode2DViewModel);
            }
        }

        public override object Clone()
        {
            var clone = new QrCodeSettings { Id = Id };
            CopySettingsTo(clone);
            return clone;
        }

        public bool DisableEci { get; set; }

        public bool UseUtf8 { get; set; }

        public int QuietZone { get; set; }

        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        public void CopySettingsTo(IQrCodeSettings target)
        {
            // Base barcode fields are copied first, then the QR-specific ones.
            base.CopySettingsTo(target);

            target.ErrorCorrectionLevel = ErrorCorrectionLevel;
            target.DisableEci = DisableEci;
            target.QuietZone = QuietZone;
            target.UseUtf8 = UseUtf8;
        }
    }
}
