/*
 * Ralsalor image settings that hold the image bytes directly, with no ImageId or JsonIgnore as in
 * the cloud form. They also carry size, colour, sampling level, auto-size, source path and
 * CopySettingsTo.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IImageSettings : IGridComponentSettings
    {
        byte[] ImageData { get; set; }
        int ImageWidth { get; set; }
        int ImageHeight { get; set; }
        bool PreserveColor { get; set; }
        int BlackSamplingLevel { get; set; }
        bool AutoSize { get; set; }
        string SourcePath { get; set; }
        void CopySettingsTo(IImageSettings target);
    }
}
