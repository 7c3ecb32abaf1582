/*
 * Settings for a QR code component. It adds ECI, UTF-8, quiet zone and error correction values to
 * the barcode settings it derives from. Clone creates a new QrCodeSettings with the same Id and
 * fills it through the QR-specific CopySettingsTo. That copy runs the base class copy first and
 * then the four QR values.
 */
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class QrCodeSettings : BarcodeSettings, IQrCodeSettings
    {
        private bool _disableEci;
        private bool _useUtf8;
        private int _quietZone;
        private QrCodeErrorCorrectionLevel _errorCorrectionLevel;

        /// <summary>
        /// Excluded from Newtonsoft JSON output. QR codes use the two-dimensional barcode view
        /// model.
        /// </summary>
        [JsonIgnore]
        public override Type ViewModelType => typeof(IBarcode2DViewModel);

        /// <summary>
        /// The local has the static type QrCodeSettings, so the IQrCodeSettings overload below is
        /// chosen and the QR fields are copied too.
        /// </summary>
        public override object Clone()
        {
            var cloneSettings = new QrCodeSettings { Id = this.Id };
            CopySettingsTo(cloneSettings);
            return cloneSettings;
        }

        public bool DisableEci
        {
            get => _disableEci;
            set => _disableEci = value;
        }

        public bool UseUtf8
        {
            get => _useUtf8;
            set => _useUtf8 = value;
        }

        public int QuietZone
        {
            get => _quietZone;
            set => _quietZone = value;
        }

        public QrCodeErrorCorrectionLevel ErrorCorrectionLevel
        {
            get => _errorCorrectionLevel;
            set => _errorCorrectionLevel = value;
        }

        /// <summary>
        /// The base copy runs first, so the QR-specific assignments that follow are applied last.
        /// </summary>
        public void CopySettingsTo(IQrCodeSettings target)
        {
            base.CopySettingsTo(target);
            target.ErrorCorrectionLevel = this.ErrorCorrectionLevel;
            target.DisableEci = this.DisableEci;
            target.QuietZone = this.QuietZone;
            target.UseUtf8 = this.UseUtf8;
        }
    }
}
