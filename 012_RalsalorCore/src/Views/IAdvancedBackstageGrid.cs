namespace Ralsalor.Core.Views
{
    /// <summary>
    /// The grid of the advanced backstage page, seen by its view model.
    /// </summary>
    public interface IAdvancedBackstageGrid
    {
        bool IsVisible { get; }
    }
}
