/*
 * Holds stored Falcon printer settings: sheet offsets, plus print speed and power level as
 * integers.
 */
namespace Ralsalor.Database.Core.Printing
{
    public class FalconStorablePrinterSettings : IFalconStorablePrinterSettings
    {
        public decimal SheetLeftOffset { get; set; }
        public decimal SheetTopOffset { get; set; }
        public int PrintSpeed { get; set; }
        public int PowerLevel { get; set; }
    }
}
