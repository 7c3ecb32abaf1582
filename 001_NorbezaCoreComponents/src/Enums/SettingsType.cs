/*
 * Numbers in the "type" property that CloudSettingsJsonConverter uses to choose which concrete
 * cloud settings class to build.
 */
namespace Norbeza.Core.Components.Enums
{
    public enum SettingsType
    {
        Frame = 0,
        DoubleSideFrame = 1,
        TextBox = 2,
        Image = 3,
        Disabled = 4,
        Barcode = 5,
        BarcodeDataMatrix = 6,
        BarcodePdf417 = 7,
        BarcodeQr = 8,
        Hole = 9,
        IndentHole = 10
    }
}
