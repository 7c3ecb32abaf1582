/*
 * Settings for a one-dimensional barcode cell that add checksum, caption and module-size flags to
 * the shared barcode fields. Clone builds a new instance with the same Id and fills it through
 * CopySettingsTo, which runs the base class's copy before its own four fields.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class Barcode1DSettings : BarcodeSettings, IBarcode1DSettings
    {      

        public bool DoNotRenderChecksum { get; set; }

        public bool ShowChecksum { get; set; }

        public bool ShowText { get; set; }

        public int ModuleSize { get; set; }

        public override object Clone()
        {
            var res = new Barcode1DSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public void CopySettingsTo(IBarcode1DSettings target)
        {
            base.CopySettingsTo(target);
            target.ShowChecksum = ShowChecksum;
            target.DoNotRenderChecksum = DoNotRenderChecksum;
            target.ShowText = ShowText;
            target.ModuleSize = ModuleSize;
        }
    }
}
