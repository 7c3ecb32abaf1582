/*
 * Mk printer settings: decimal content start deltas, with a separate vertical delta for the front
 * side, integer speed, heat and cut depth, and a length adjustment.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface IMkStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal ContentStartHorizontalDelta { get; set; }
        decimal ContentStartVerticalDeltaOnFrontSide { get; set; }
        decimal ContentStartVerticalDelta { get; set; }
        int PrintSpeed { get; set; }
        int HeatValue { get; set; }
        int CutDepth { get; set; }
        decimal PrintLengthAdjustment { get; set; }
    }
}
