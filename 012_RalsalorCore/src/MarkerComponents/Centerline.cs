namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Whether the centre line is drawn; Off is 0, the default value.
    /// </summary>
    public enum Centerline
    {
        Off = 0,
        On = 1,
        // The names the T-series module (Ralsalor.Printing.TSeriesDevices) reads and stores.
        Disabled = Off,
        Enabled = On,
        Hidden = Off,
        Visible = On,
        Left = Off,
        Center = On
    }
}
