/*
 * Ralsalor one-dimensional barcode settings with the cloud members plus CopySettingsTo, which
 * takes another IBarcode1DSettings as its target.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IBarcode1DSettings : IBarcodeSettings
    {
        int ModuleSize { get; set; }
        bool DoNotRenderChecksum { get; set; }
        bool ShowChecksum { get; set; }
        bool ShowText { get; set; }
        void CopySettingsTo(IBarcode1DSettings target);
    }
}
