/*
 * Image cell, type code 3, naming its image by ImageId with size and color options.
 */
using Newtonsoft.Json;

namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudImageSettings : CloudGridSettings
  {
    public override CloudSettingsType Type => CloudSettingsType.Image;

    /// <summary>
    /// Ignored by JSON, so these bytes are neither written nor read with the template.
    /// </summary>
    [JsonIgnore]
    public byte[] ImageData { get; set; }

    public string ImageId { get; set; }

    public int ImageWidth { get; set; }

    public int ImageHeight { get; set; }

    public bool PreserveColor { get; set; }
  }
}
