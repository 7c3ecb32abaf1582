/*
 * Holds the options for a one-dimensional barcode on top of the shared barcode settings. Clone
 * makes a new instance with the same Id, then copies the fields down the chain: grid fields, then
 * barcode fields, then the three checksum and text flags.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Newtonsoft.Json;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class Barcode1DSettings : BarcodeSettings, IBarcode1DSettings
    {
        private bool _doNotRenderChecksum;
        private bool _showChecksum;
        private bool _showText;

        /// <summary>
        /// Turning off checksum rendering raises the minimum version from the barcode base value of
        /// 2.17 to 3.7. With the flag false, the base value is returned unchanged.
        /// </summary>
        public override Version MinimalValidVersion => DoNotRenderChecksum ? new Version(3, 7) : base.MinimalValidVersion;

        public bool DoNotRenderChecksum { get => _doNotRenderChecksum; set => _doNotRenderChecksum = value; }
        public bool ShowChecksum { get => _showChecksum; set => _showChecksum = value; }

        public bool ShowText { get => _showText; set => _showText = value; }

        [JsonIgnore]
        public override Type ViewModelType => typeof(IBarcode1DViewModel);

        public override object Clone()
        {

            var clone = new Barcode1DSettings
            {
                Id = Id
            };
            CopySettingsTo(clone);
            return clone;
        }

        public void CopySettingsTo(IBarcode1DSettings target)
        {
            base.CopySettingsTo(target);
            target.ShowChecksum = ShowChecksum;
            target.DoNotRenderChecksum = DoNotRenderChecksum;
            target.ShowText = ShowText;
        }

    }
}
