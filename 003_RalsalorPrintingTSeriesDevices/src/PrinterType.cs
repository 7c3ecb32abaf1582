namespace Ralsalor.Printing.TSeriesDevices
{
    /// <summary>
    /// Printer kinds whose names key registrations of this module.
    /// </summary>
    public enum PrinterType
    {
        Ralsalor800
    }
}
