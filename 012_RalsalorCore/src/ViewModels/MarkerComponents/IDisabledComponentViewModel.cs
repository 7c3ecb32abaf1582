namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// A grid cell that is disabled; it shows no content of its own.
    /// </summary>
    public interface IDisabledComponentViewModel : IGridComponentViewModel
    {
    }
}
