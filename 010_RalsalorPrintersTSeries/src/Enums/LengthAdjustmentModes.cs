/*
 * Two modes with values 0 and 1; the other three names are aliases of them.
 */
namespace Ralsalor.Printers.TSeries.Enums
{
    public enum LengthAdjustmentModes
    {
        Millimeter,
        Percentage,
        Millimeters = Millimeter,
        AbsoluteValue = Millimeter,
        Relative = Percentage
    }
}
