namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// The underlying values are 0 and 270, not 0 and 1, so any integer cast gives 270 for
    /// Vertical.
    /// </summary>
    public enum MarkerOrientation
    {
        Horizontal = 0,
        // The name the T-series navigator connector (Ralsalor.Printing.TSeriesDevices) uses.
        Normal = Horizontal,
        Vertical = 270,
        // The name the engraving devices' page renderer (Ralsalor.Printing.EngravingDevices) uses.
        Angle270 = Vertical,
        // The names the spooler printers' page layout (Ralsalor.Printing.Spooling, LaserPrinters)
        // uses: a marker placed as is, and one turned by 270 degrees.
        Portrait = Horizontal,
        PortraitVertical = Vertical,
        // The names the Epson page renderer (Ralsalor.Printing.EpsonDevices) uses.
        Rotate0 = Horizontal,
        Rotate270 = Vertical
    }
}
