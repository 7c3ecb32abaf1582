/*
 * Ralsalor editable grid component settings that hold an IComponentDataSource for their content.
 */
namespace Norbeza.Core.Components.Models.Ralsalor.Abstract
{
    public interface IComponentDataSourceSettings : IEditableGridComponentSettings
    {
        IComponentDataSource DataSource { get; set; }
    }
}
