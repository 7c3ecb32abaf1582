/*
 * Cloud image component settings: size, colour, sampling level, auto-size and source path.
 * ImageData is marked JsonIgnore for Json.NET, and the image is also named by the string ImageId.
 */
using Newtonsoft.Json;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudImageSettings : ICloudGridComponentSettings
    {
        [JsonIgnore]
        byte[] ImageData { get; set; }
        string ImageId { get; set; }
        int ImageWidth { get; set; }
        int ImageHeight { get; set; }
        bool PreserveColor { get; set; }
        int BlackSamplingLevel { get; set; }
        bool AutoSize { get; set; }
        string SourcePath { get; set; }
    }
}
