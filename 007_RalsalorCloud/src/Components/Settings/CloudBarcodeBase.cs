/*
 * Shared fields of every barcode cell, including its text source; Type reads as Barcode, which
 * CloudBarcodeSettings keeps and the other three subclasses override.
 */
using Ralsalor.Cloud.Components.DataSources;
using Ralsalor.Cloud.Components.Settings;

namespace Ralsalor.Cloud.Components.Settings
{
  public abstract class CloudBarcodeBase : CloudGridSettings
  {
    public override CloudSettingsType Type => CloudSettingsType.Barcode;

    public int CodeType { get; set; }

    public int BarcodeWidth { get; set; }

    public int BarcodeHeight { get; set; }

    public ICloudDataSource DataSource { get; set; }
  }
}
