/*
 * Cloud one-dimensional barcode settings: module size and flags for checksum rendering, checksum
 * display and text.
 */
namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudBarcode1DSettings : ICloudBarcodeSettings
    {
        int ModuleSize { get; set; }
        bool DoNotRenderChecksum { get; set; }
        bool ShowChecksum { get; set; }
        bool ShowText { get; set; }
    }
}
