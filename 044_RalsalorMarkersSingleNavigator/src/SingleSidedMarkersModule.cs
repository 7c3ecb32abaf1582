using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Common.Services;
using Ralsalor.Core.Events;

namespace Ralsalor.Markers.Single
{
    /// <summary>
    /// Prism module that registers the single-sided grid dimension calculator under its own type
    /// name, so it sits beside the double-sided one.
    /// </summary>
    public class SingleSidedMarkersModule : IModule
    {
        private readonly IEventAggregator _eventAggregator;

        public SingleSidedMarkersModule(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IMarkerGridDimensionCalculator, SingleSidedMarkerGridDimensionCalculator>(nameof(SingleSidedMarkerGridDimensionCalculator));

            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
