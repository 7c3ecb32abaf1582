/*
 * Cloud PDF417 settings: column and row counts, error correction as a plain int, ECI and UTF-8
 * switches, and dot size.
 */
namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudPdf417Settings : ICloudBarcodeSettings
    {
        int BarcodeColumns { get; set; }
        int BarcodeRows { get; set; }
        int ErrorCorrectionLevel { get; set; }
        bool DisableEci { get; set; }
        bool UseUtf8 { get; set; }
        int DotSize { get; set; }
    }
}
