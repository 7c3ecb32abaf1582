/*
 * Registers two named implementations of IProjectAccessService, one cloud-backed and one
 * in-memory, and publishes ModuleRegisteredEvent once both are registered.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Cloud.Services;
using Ralsalor.Core.Events;

namespace Ralsalor.Cloud
{
    public class CloudModule : IModule
    {
        private readonly IEventAggregator _eventAggregator;

        public CloudModule(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Both entries map the same interface and differ only in their class-name key, which a
            // resolver must pass to get either one.
            containerRegistry.Register<IProjectAccessService, CloudProjectAccessService>(nameof(CloudProjectAccessService));
            containerRegistry.Register<IProjectAccessService, InMemoryProjectAccessService>(nameof(InMemoryProjectAccessService));
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
