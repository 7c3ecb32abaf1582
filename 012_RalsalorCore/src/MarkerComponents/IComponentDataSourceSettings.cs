/*
 * Extends editable grid component settings with a replaceable IComponentDataSource.
 */
using Newtonsoft.Json;
using Ralsalor.Core.Models;

namespace Ralsalor.Core.MarkerComponents
{
    public interface IComponentDataSourceSettings : IEditableGridComponentSettings
    {
        IComponentDataSource DataSource { get; set; }
    }
}
