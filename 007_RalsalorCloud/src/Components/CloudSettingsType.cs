/*
 * Numeric kinds of layout cell in declaration order, from Frame 0 to BarcodeQr 8.
 */
namespace Ralsalor.Cloud.Components
{
  public enum CloudSettingsType
  {
    Frame = 0,
    DoubleSideFrame,
    TextBox,
    Image,
    Disabled,
    Barcode,
    BarcodeDataMatrix,
    BarcodePdf417,
    BarcodeQr
  }
}
