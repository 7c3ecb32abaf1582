namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Settings of a grid component whose content the user edits.
    /// </summary>
    public interface IEditableGridComponentSettings : IGridComponentSettings
    {
    }
}
