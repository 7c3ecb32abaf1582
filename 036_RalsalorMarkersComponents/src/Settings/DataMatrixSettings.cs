/*
 * Settings for a Data Matrix barcode, adding a dot size to the barcode fields and reporting the 2D
 * barcode view model type.
 */
using System;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public class DataMatrixSettings : BarcodeSettings, IDataMatrixSettings
    {
        private int _dotSize;

        [JsonIgnore]
        public override Type ViewModelType
        {
            get { return typeof (IBarcode2DViewModel); }
        }

        public override object Clone()
        {
            // Clone copies Id itself; CopySettingsTo then fills DotSize after the barcode and grid
            // fields.
            DataMatrixSettings settings = new DataMatrixSettings
            {
                Id = Id
            };
            CopySettingsTo(settings);
            return settings;
        }

        public void CopySettingsTo(IDataMatrixSettings target)
        {
            base.CopySettingsTo(target);
            target.DotSize = DotSize;
        }

        public int DotSize
        {
            get { return _dotSize; }
            set { _dotSize = value; }
        }
    }
}
