namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Inversion that keeps the selected markers and adds inverted copies of them.
    /// </summary>
    public interface IAddInvertedMarkersCommand : IInverseMarkerCommand
    {
    }
}
