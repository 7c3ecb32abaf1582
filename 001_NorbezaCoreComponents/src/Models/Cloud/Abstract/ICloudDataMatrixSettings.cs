/*
 * Cloud Data Matrix settings: dot size plus version row and version column values.
 */
namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudDataMatrixSettings : ICloudBarcodeSettings
    {
        int DotSize { get; set; }
        int VersionRow { get; set; }
        int VersionColumn { get; set; }
    }
}
