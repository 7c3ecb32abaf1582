/*
 * Prism module that registers this library's printing services with the container and then
 * announces itself. Seven IMarkerListComposer implementations share one interface, each keyed by
 * its own class name, and each composer's IsSupported decides which media dimensions it accepts.
 * The other registrations map the tooltip view model, the text and image position calculators and
 * the symbol service to their implementations. RegisterTypes publishes ModuleRegisteredEvent as
 * its last step, and OnInitialized does nothing.
 */
using Ralsalor.Common.Rendering;
using Ralsalor.Common.Services;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.GridReliant.Thermo.ViewModels;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;

namespace Ralsalor.Printing.GridReliant.Thermo
{
    public class GridReliantThermoModule : IModule
    {
        /// <summary>
        /// Injected by Prism when it constructs the module; the shown code uses it only to publish
        /// the registration event.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        public GridReliantThermoModule(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IMarkerListComposer, MarkerListToPrintComposer>(nameof(MarkerListToPrintComposer));
            containerRegistry.Register<IMarkerListComposer, LadderMarkersListToPrintComposer>(nameof(LadderMarkersListToPrintComposer));
            containerRegistry.Register<IMarkerListComposer, WmLadderMarkersListToPrintComposer>(nameof(WmLadderMarkersListToPrintComposer));
            containerRegistry.Register<IMarkerListComposer, CmGroupMarkersListToPrintComposer>(nameof(CmGroupMarkersListToPrintComposer));
            containerRegistry.Register<IMarkerListComposer, PltfColumnMarkersListToPrintComposer>(nameof(PltfColumnMarkersListToPrintComposer));
            containerRegistry.Register<IMarkerListComposer, PltMarkersListToPrintComposer>(nameof(PltMarkersListToPrintComposer));
            containerRegistry.Register<IMarkerListComposer, PlnMarkersListToPrintComposer>(nameof(PlnMarkersListToPrintComposer));

            containerRegistry.Register<IMarkerShiftTooltipViewModel, MarkerShiftTooltipViewModel>();
            containerRegistry.Register<ITextComponentPositionCalculator, TextComponentPositionCalculator>();
            containerRegistry.Register<IImageComponentPositionCalculator, ImageComponentPositionCalculator>();
            containerRegistry.Register<IDetermineSymbolService, DetermineSymbolService>();
            // Published at the end of RegisterTypes, not in OnInitialized, so subscribers hear of
            // the module once all of its types are registered.
            _eventAggregator.GetEvent<ModuleRegisteredEvent>().Publish();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
