/*
 * Extends stored printer settings with left and top sheet offsets for laser printers.
 */
namespace Ralsalor.Core.Printing
{
    public interface ILaserPrinterStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal SheetLeftOffset { get; set; }

        decimal SheetTopOffset { get; set; }
    }
}
