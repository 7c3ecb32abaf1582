/*
 * Direction of a model mapping: Ralsalor to cloud, or cloud back.
 */
namespace Norbeza.Core.Components.Enums
{
    public enum MappingDirection
    {
        RalsalorToCloud = 0,
        CloudToRalsalor = 1
    }
}
