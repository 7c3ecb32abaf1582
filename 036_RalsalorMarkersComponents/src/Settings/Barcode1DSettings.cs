/*
 * Holds settings for a one-dimensional barcode component: checksum and text display flags on top
 * of the shared barcode and grid fields. Clone builds a new instance and sets its Id. It then runs
 * the CopySettingsTo chain: this class, then BarcodeSettings, then GridComponentSettings.
 * MinimalValidVersion rises when the checksum is suppressed.
 */
using System;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public class Barcode1DSettings : BarcodeSettings, IBarcode1DSettings
    {
        private bool _doNotRenderChecksum;

        public override Version MinimalValidVersion
        {
            get
            {
                // With DoNotRenderChecksum false, the 2.17 inherited from BarcodeSettings is kept;
                // setting it to true raises the requirement to 3.7.
                if (!DoNotRenderChecksum)
                {
                    return base.MinimalValidVersion;
                }
                return new Version(3, 7);
            }
        }

        public bool DoNotRenderChecksum
        {
            get { return _doNotRenderChecksum; }
            set {  _doNotRenderChecksum = value; }
        }

        private bool _showChecksum;
        public bool ShowChecksum
        {
            get { return _showChecksum; }
            set { _showChecksum = value; }
        }

        private bool _showText;
        public bool ShowText
        {
            get { return _showText; }
            set {  _showText = value; }
        }

        [JsonIgnore]
        public override Type ViewModelType
        {
            get { return typeof (IBarcode1DViewModel); }
        }

        public override object Clone()
        {
            // Id is set here because none of the CopySettingsTo steps copy it.
            Barcode1DSettings settings = new Barcode1DSettings
                                             {
                                                 Id = Id
                                             };
            CopySettingsTo(settings);
            return settings;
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
