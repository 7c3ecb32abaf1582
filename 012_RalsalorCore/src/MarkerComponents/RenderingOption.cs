namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Standard is 0, the default value.
    /// </summary>
    public enum RenderingOption
    {
        Standard = 0,
        Extent = 1
    }
}
