/*
 * Barcode cell for type code 5; it keeps the base Barcode type.
 */
namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudBarcodeSettings : CloudBarcodeBase
  {
    public bool ShowChecksum { get; set; }

    public bool DoNotRenderChecksum { get; set; }

    public bool ShowText { get; set; }
  }
}
