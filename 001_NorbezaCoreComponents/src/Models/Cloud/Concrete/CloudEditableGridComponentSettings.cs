/*
 * Abstract layer between grid settings and data-source settings that adds no members.
 */
namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public abstract class CloudEditableGridComponentSettings : CloudGridComponentSettings, Abstract.ICloudEditableGridComponentSettings
    {
    }
}
