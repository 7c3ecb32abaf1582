namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    /// <summary>
    /// Desktop grid component whose content the user edits.
    /// </summary>
    public interface IEditableGridComponentSettings : IGridComponentSettings
    {
    }
}
