/*
 * Extends Prism's container registry with two kinds of registration: named factories, and a
 * delegate that resolves a type by name. Both cast the registry to its Unity extension and work
 * directly on the underlying Unity container.
 */
using Prism.Ioc;
using Unity;

namespace Ralsalor.Core.Helpers
{
    public static class ContainerRegistryExtensions
    {
        /// <summary>
        /// Each resolution under this name calls factoryMethod with the Prism container provider,
        /// which is resolved from the same Unity container.
        /// </summary>
        public static IContainerRegistry Register<T>(this IContainerRegistry containerRegistry, string name, System.Func<IContainerProvider, object> factoryMethod)
        {
            ((IContainerExtension<IUnityContainer>)containerRegistry).Instance.RegisterFactory<T>(name, (c) => factoryMethod.Invoke(c.Resolve<IContainerProvider>()));
            return containerRegistry;
        }

        public static IContainerRegistry RegisterNamedConstructor<T>(this IContainerRegistry containerRegistry)
        {
            var container = ((IContainerExtension<IUnityContainer>)containerRegistry).Instance;
            // Registers one Func<string, T> instance that resolves T by the given name when it is
            // called, not when it is registered.
            container.RegisterInstance<System.Func<string, T>>(name => container.Resolve<T>(name));
            return containerRegistry;
        }
    }
}
