/*
 * Groups the ruler, marker error filtering and marker search view models behind one object, so a
 * consumer can take a single dependency and reach each of them. The three instances are injected
 * through the constructor and exposed as read-only properties. No null checks are made, so a null
 * argument is handed back as null.
 */
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.ViewModels
{
    public class NavigatorViewModelsFacade : INavigatorViewModelsFacade
    {
        private readonly IRulerViewModel _rulerViewModel;

        private readonly IMarkersErrorFilteringViewModel _markersErrorFilteringViewModel;

        private readonly IMarkerSearchComponentViewModel _markerSearchComponentViewModel;

        public NavigatorViewModelsFacade(
            IRulerViewModel rulerViewModel,
            IMarkersErrorFilteringViewModel markersErrorFilteringViewModel,
            IMarkerSearchComponentViewModel markerSearchComponentViewModel)
        {
            _rulerViewModel = rulerViewModel;
            _markersErrorFilteringViewModel = markersErrorFilteringViewModel;
            _markerSearchComponentViewModel = markerSearchComponentViewModel;
        }

        public IRulerViewModel RulerViewModel
        {
            get { return _rulerViewModel; }
        }

        public IMarkersErrorFilteringViewModel MarkersErrorFilteringViewModel
        {
            get { return _markersErrorFilteringViewModel; }
        }

        public IMarkerSearchComponentViewModel MarkerSearchComponentViewModel
        {
            get { return _markerSearchComponentViewModel; }
        }
    }
}
