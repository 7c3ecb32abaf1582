/*
 * Plain mutable holder for the IMkStorablePrinterSettings values. Every decimal and int property
 * is zero until assigned, so a stored zero cannot be told apart from an unset value.
 */
namespace Ralsalor.Core.Printing
{
    public class MkStorablePrinterSettings : IMkStorablePrinterSettings
    {
        public decimal ContentStartHorizontalDelta { get; set; }
        public decimal ContentStartVerticalDeltaOnFrontSide { get; set; }
        public decimal ContentStartVerticalDelta { get; set; }
        public int PrintSpeed { get; set; }
        public int HeatValue { get; set; }
        public int CutDepth { get; set; }
    }
}
