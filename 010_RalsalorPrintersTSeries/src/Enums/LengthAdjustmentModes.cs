namespace Ralsalor.Printers.TSeries.Enums
{
    public enum LengthAdjustmentModes
    {
        Millimeter,
        Percentage
    }
}
