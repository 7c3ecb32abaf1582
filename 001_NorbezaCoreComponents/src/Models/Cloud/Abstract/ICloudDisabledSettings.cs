namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    /// <summary>
    /// A disabled grid area; only the grid placement.
    /// </summary>
    public interface ICloudDisabledSettings : ICloudGridComponentSettings
    {
    }
}
