namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Grid cell marked unusable; it holds only the grid placement.
    /// </summary>
    public interface IDisabledSettings : IGridComponentSettings
    {
    }
}
