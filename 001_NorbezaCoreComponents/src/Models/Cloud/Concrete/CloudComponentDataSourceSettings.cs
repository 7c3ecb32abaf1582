/*
 * Adds a data source reference to editable grid component settings; text box and barcode settings
 * derive from it.
 */
namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public abstract class CloudComponentDataSourceSettings : CloudEditableGridComponentSettings, Abstract.ICloudComponentDataSourceSettings
    {
        public Abstract.ICloudComponentDataSource DataSource { get; set; }
    }
}
