namespace Ralsalor.Core.Views.Behavior
{
    /// <summary>
    /// One column of a grid whose columns are built from a view model.
    /// </summary>
    public interface IColumnViewModel
    {
        string Header { get; }
    }
}
