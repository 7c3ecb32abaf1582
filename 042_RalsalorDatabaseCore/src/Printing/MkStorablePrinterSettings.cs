/*
 * Implements the Mk settings contract; every value is a settable auto-property kept exactly as
 * given, with no range checks and no defaults beyond zero.
 */
namespace Ralsalor.Database.Core.Printing
{
    public class MkStorablePrinterSettings : IMkStorablePrinterSettings
    {
        public decimal ContentStartHorizontalDelta { get; set; }
        public decimal ContentStartVerticalDeltaOnFrontSide { get; set; }
        public decimal ContentStartVerticalDelta { get; set; }
        public int PrintSpeed { get; set; }
        public int HeatValue { get; set; }
        public int CutDepth { get; set; }
        public decimal PrintLengthAdjustment { get; set; }
    }
}
