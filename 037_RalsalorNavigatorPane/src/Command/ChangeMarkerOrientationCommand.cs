/*
 * Sets one marker orientation on the document settings, then refreshes every marker and recomputes
 * marker length. It then publishes the new value as a SettingsChangedEvent. Execute and Undo share
 * this path and differ only in the value they pass.
 */
using System.Linq;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable change of the orientation of all markers of the opened document.
    /// </summary>
    public class ChangeMarkerOrientationCommand : IChangeMarkerOrientationCommand
    {
        private readonly IEventAggregator _eventAggregator;
        private INavigatorViewModelCore _navigatorViewModel;
        private MarkerOrientation _orientation;
        private MarkerOrientation _previousOrientation;

        public ChangeMarkerOrientationCommand(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void ApplyParameters(INavigatorViewModelCore navigatorViewModelCore, MarkerOrientation orientation)
        {
            _navigatorViewModel = navigatorViewModelCore;
            _orientation = orientation;
            // The previous value is read when the parameters are applied, so undo restores the
            // orientation in effect at that moment, not at Execute.
            _previousOrientation = navigatorViewModelCore.DocumentSettings.MarkerOrientation;
        }

        public void Execute()
        {
            Apply(_orientation);
        }

        public void Undo()
        {
            Apply(_previousOrientation);
        }

        /// <summary>
        /// Order matters: the setting is stored first so the refreshes and the length recalculation
        /// see the new orientation, and the event goes out last.
        /// </summary>
        private void Apply(MarkerOrientation orientation)
        {
            _navigatorViewModel.DocumentSettings.MarkerOrientation = orientation;
            foreach (var markerViewModel in _navigatorViewModel.MarkerControllers.Select(e => e.ViewModel).ToList())
            {
                markerViewModel.Refresh(false);
            }

            _navigatorViewModel.MarkerLengthChanged();
            _eventAggregator.GetEvent<SettingsChangedEvent<MarkerOrientation?>>().Publish(orientation);
        }
    }
}
