/*
 * Exposes a command parameter; the out modifier makes T covariant.
 */
namespace Ralsalor.Core.ViewModels
{
    public interface IItemWithParamater<out T>
    {
        T CommandParameter { get; }
    }
}
