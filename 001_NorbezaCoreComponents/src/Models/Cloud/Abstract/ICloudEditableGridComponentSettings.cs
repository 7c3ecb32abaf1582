namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    /// <summary>
    /// A grid component whose content the user edits.
    /// </summary>
    public interface ICloudEditableGridComponentSettings : ICloudGridComponentSettings
    {
    }
}
