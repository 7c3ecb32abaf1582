/*
 * Ralsalor PDF417 settings with the same members as ICloudPdf417Settings, error correction kept as
 * an int, plus CopySettingsTo onto another instance.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IPdf417Settings : IBarcodeSettings
    {
        int BarcodeColumns { get; set; }
        int BarcodeRows { get; set; }
        int ErrorCorrectionLevel { get; set; }
        bool DisableEci { get; set; }
        bool UseUtf8 { get; set; }
        int DotSize { get; set; }
        void CopySettingsTo(IPdf417Settings target);
    }
}
