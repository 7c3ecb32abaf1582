/*
 * Data Matrix barcode settings: the shared barcode fields plus a dot size, shown through the
 * two-dimensional barcode view model. Clone keeps the Id and copies through the base barcode copy.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Newtonsoft.Json;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class DataMatrixSettings : BarcodeSettings, IDataMatrixSettings
    {
        private int _dotSize;

        [JsonIgnore]
        public override Type ViewModelType => typeof(IBarcode2DViewModel);

        public override object Clone()
        {
            var clone = new DataMatrixSettings
            {
                Id = Id
            };
            CopySettingsTo(clone);
            return clone;
        }

        public void CopySettingsTo(IDataMatrixSettings target)
        {
            base.CopySettingsTo(target);
            // Dot size is the only field this class adds on top of the base copy.
            target.DotSize = DotSize;
        }

        public int DotSize { get => _dotSize; set => _dotSize = value; }
    }
}
