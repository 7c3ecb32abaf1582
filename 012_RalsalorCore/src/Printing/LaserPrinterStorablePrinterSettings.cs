/*
 * Plain mutable holder for the two laser sheet offsets; both are zero until assigned.
 */
namespace Ralsalor.Core.Printing
{
    public class LaserPrinterStorablePrinterSettings : ILaserPrinterStorablePrinterSettings
    {
        public decimal SheetLeftOffset { get; set; }
        public decimal SheetTopOffset { get; set; }
    }
}
