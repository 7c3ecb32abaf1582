/*
 * QR code cell, created for type code 8, adding encoding flags, quiet zone and error correction
 * level.
 */
namespace Ralsalor.Cloud.Components.Settings
{
  public class CloudBarcodeQrCodeSettings : CloudBarcodeBase
  {
    public override CloudSettingsType Type => CloudSettingsType.BarcodeQr;
    
    public bool DisableEci { get; set; }
    
    public bool UseUtf8 { get; set; }
    
    public int QuietZone { get; set; }

    public int ErrorCorrectionLevel { get; set; }
  }
}
