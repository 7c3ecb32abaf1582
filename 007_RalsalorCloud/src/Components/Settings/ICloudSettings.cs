/*
 * The attribute makes Newtonsoft read any ICloudSettings through the settings converter, keyed on
 * Type.
 */
using Newtonsoft.Json;
using Ralsalor.Cloud.Components.Converters;

namespace Ralsalor.Cloud.Components.Settings
{
  [JsonConverter(typeof(CloudSettingsJsonConverter))]
  public interface ICloudSettings
  {
    CloudSettingsType Type { get; }
  }
}
