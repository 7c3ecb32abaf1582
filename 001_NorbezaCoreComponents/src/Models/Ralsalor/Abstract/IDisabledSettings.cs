namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    /// <summary>
    /// Desktop grid cell marked unusable; only the grid placement.
    /// </summary>
    public interface IDisabledSettings : IGridComponentSettings
    {
    }
}
