/*
 * Adds sheet left and top offsets to the storable printer settings contract.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface ILaserPrinterStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal SheetLeftOffset { get; set; }
        decimal SheetTopOffset { get; set; }
    }
}
