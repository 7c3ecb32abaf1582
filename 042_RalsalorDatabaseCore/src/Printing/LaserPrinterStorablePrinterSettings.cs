/*
 * Holds the sheet left and top offsets for laser printers.
 */
namespace Ralsalor.Database.Core.Printing
{
    public class LaserPrinterStorablePrinterSettings : ILaserPrinterStorablePrinterSettings
    {
        public decimal SheetLeftOffset { get; set; }
        public decimal SheetTopOffset { get; set; }
    }
}
