/*
 * Prism module that registers the double-sided frame-settings factory and grid-dimension
 * calculator in the container, each keyed by its own class name. It then announces registration
 * through the event aggregator. Initialization does nothing.
 */
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Ralsalor.Core.Events;
using Ralsalor.Markers.Double.MarkerComponents;
using Ralsalor.Markers.MarkerComponents;
using Ralsalor.Markers.Double.Navigator;
using Ralsalor.Common.Services;

namespace Ralsalor.Markers.Double
{
    public class DoubleSidedMarkersModule : IModule
    {
        private readonly IEventAggregator _eventAggregator;

        public DoubleSidedMarkersModule(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IMarkerFrameSettingsFactory, DoubleSidedMarkerFrameSettingsFactory>(nameof(DoubleSidedMarkerFrameSettingsFactory));
            containerRegistry.Register<IMarkerGridDimensionCalculator, DoubleSidedMarkerGridDimensionCalculator>(nameof(DoubleSidedMarkerGridDimensionCalculator));

            // Published after both registrations, so the event is raised only once this module's
            // types are in the container.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
