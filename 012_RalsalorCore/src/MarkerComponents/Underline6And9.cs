namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Off is 0, the default value.
    /// </summary>
    public enum Underline6And9
    {
        Off = 0,
        On = 1,
        // The names the T-series module (Ralsalor.Printing.TSeriesDevices) reads and stores.
        Disabled = Off,
        Enabled = On,
        Hidden = Off,
        Visible = On
    }
}
