/*
 * Image component settings carrying both inline bytes and an image id, pixel size, colour
 * preservation, a black sampling level, auto sizing and a source path, placed in the grid like
 * other components.
 */
using System;
using Norbeza.Core.Components.Enums;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudImageSettings : CloudGridComponentSettings, Abstract.ICloudImageSettings
    {
        public byte[] ImageData { get; set; }
        public string ImageId { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public bool PreserveColor { get; set; }
        public int BlackSamplingLevel { get; set; }
        public bool AutoSize { get; set; }
        public string SourcePath { get; set; }
        public override SettingsType Type => SettingsType.Image;
    }
}
