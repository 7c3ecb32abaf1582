/*
 * Typed form of the object that Save returns; GetState yields the underlying state.
 */
namespace Ralsalor.Common.Graphics
{
    public interface IGraphicsWrapperState<out T> : IGraphicsWrapperState
    {
        T GetState();
    }
}
