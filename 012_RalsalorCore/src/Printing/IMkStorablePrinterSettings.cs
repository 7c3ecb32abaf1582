/*
 * Extends stored printer settings with decimal content-start deltas, including a separate vertical
 * one for the front side, and integer print speed, heat and cut depth.
 */
namespace Ralsalor.Core.Printing
{
    public interface IMkStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal ContentStartHorizontalDelta { get; set; }

        decimal ContentStartVerticalDeltaOnFrontSide { get; set; }

        decimal ContentStartVerticalDelta { get; set; }

        int PrintSpeed { get; set; }

        int HeatValue { get; set; }

        int CutDepth { get; set; }
    }
}
