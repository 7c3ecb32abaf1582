/*
 * Grid cell with no content of its own, type code 4.
 */
namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudDisabledSettings : CloudGridSettings
  {
    public override CloudSettingsType Type => CloudSettingsType.Disabled;
  }
}
