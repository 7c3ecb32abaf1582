/*
 * Kind of a component data source: fixed text 0, variable 1.
 */
namespace Norbeza.Core.Components.Enums
{
    public enum DataSourceType
    {
        Text = 0,
        Variable = 1
    }
}
