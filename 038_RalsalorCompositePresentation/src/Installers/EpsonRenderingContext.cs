/*
 * Holds a private Unity container for the Epson printing types. The constructor builds it,
 * RegisterDependencies fills it and Resolve reads from it.
 */
using Ralsalor.Common.Services;
using Ralsalor.Printing.EpsonDevices;

using Prism.Ioc;
using Prism.Unity;

using Unity;

namespace Ralsalor.CompositePresentation.Installers
{
    public class EpsonRenderingContext : EpsonRenderingContextBase, IEpsonRenderingContext
    {
        private readonly IContainerRegistry containerRegistry;
        private readonly IUnityContainer unityContainer;

        public EpsonRenderingContext()
        {
            containerRegistry = new UnityContainerExtension();
            unityContainer = containerRegistry.GetContainer();
        }

        public void RegisterDependencies(IRenderingInfoService renderingInfoService)
        {
            containerRegistry.RegisterInstance(renderingInfoService);
            // The rendering info service goes in first, and then the base class adds its own
            // registrations to the same registry.
            base.RegisterDependencies(containerRegistry);
        }
        
        public T Resolve<T>()
        {
            return unityContainer.Resolve<T>();
        }        
    }
}
