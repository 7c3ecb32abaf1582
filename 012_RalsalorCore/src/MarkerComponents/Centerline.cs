namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Whether the centre line is drawn; Off is 0, the default value.
    /// </summary>
    public enum Centerline
    {
        Off = 0,
        On = 1
    }
}
