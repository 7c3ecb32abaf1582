namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Standard is 0, the default value.
    /// </summary>
    public enum RenderingOption
    {
        Standard = 0,
        Extent = 1,
        // The names Ralsalor.NavigatorPane gives text rendering in the bounding box or proportional.
        Bounded = Extent,
        Proportional = Standard
    }
}
