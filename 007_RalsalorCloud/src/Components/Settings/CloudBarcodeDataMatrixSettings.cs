/*
 * Data Matrix barcode cell, created for type code 6, adding a dot size.
 */
namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudBarcodeDataMatrixSettings : CloudBarcodeBase
  {
    public override CloudSettingsType Type => CloudSettingsType.BarcodeDataMatrix;

    public int DotSize { get; set; }
  }
}
