/*
 * Editable grid component settings that also carry the data source for their content.
 */
namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudComponentDataSourceSettings : ICloudEditableGridComponentSettings
    {
        ICloudComponentDataSource DataSource { get; set; }
    }
}
