/*
 * PDF417 barcode cell, created by the settings converter for type code 7, with grid size, error
 * correction, encoding flags and dot size.
 */
namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudBarcodePdf417Settings : CloudBarcodeBase
  {
    public override CloudSettingsType Type => CloudSettingsType.BarcodePdf417;

    public int BarcodeColumns { get; set; }

    public int BarcodeRows { get; set; }

    public int ErrorCorrectionLevel { get; set; }
    
    public bool DisableEci { get; set; }

    public bool UseUtf8 { get; set; }

    public int DotSize { get; set; }
  }
}
