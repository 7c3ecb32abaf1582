/*
 * Zebra printer settings: tear-off position and label home coordinates are decimals, while back
 * feed, speed, darkness and print mode are held as integer values.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface IZebraStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal TearOffPosition { get; set; }
        int BackFeedValue { get; set; }
        decimal LabelHomeX { get; set; }
        decimal LabelHomeY { get; set; }
        int PrintSpeed { get; set; }
        int DarknessLevel { get; set; }
        int PrintModeValue { get; set; }
    }
}
