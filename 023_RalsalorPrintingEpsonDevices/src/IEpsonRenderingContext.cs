/*
 * Declares a context that registers dependencies from a rendering info service and then resolves
 * instances by type.
 */
using Ralsalor.Common.Services;

namespace Ralsalor.Printing.EpsonDevices
{
    public interface IEpsonRenderingContext
    {
        void RegisterDependencies(IRenderingInfoService renderingInfoService);

        T Resolve<T>();
    }
}
