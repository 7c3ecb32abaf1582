/*
 * Storable settings for Falcon printers: decimal sheet offsets, plus integer print speed and power
 * level.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface IFalconStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal SheetLeftOffset { get; set; }
        decimal SheetTopOffset { get; set; }
        int PrintSpeed { get; set; }
        int PowerLevel { get; set; }
    }
}
