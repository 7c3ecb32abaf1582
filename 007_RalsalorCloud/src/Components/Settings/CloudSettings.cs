/*
 * Base for all cells: each subclass fixes Type, and Locus is shared.
 */
namespace Ralsalor.Cloud.Components.Settings
{
  public abstract class CloudSettings : ICloudSettings
  {
    public abstract CloudSettingsType Type { get; }

    public int Locus { get; set; }
  }
}
