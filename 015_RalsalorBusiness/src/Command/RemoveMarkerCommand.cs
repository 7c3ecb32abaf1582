/*
 * Removes a set of marker controllers from a navigator view model as one undoable step, and puts
 * them back on undo. The constructor records each controller under its current index in the view
 * model's list, and remembers the focused editable grid component when exactly one marker is
 * removed. Execute takes the markers out highest index first, renumbers the ones after the gap,
 * selects a neighbour and publishes focus and validation events. Undo inserts the markers back at
 * their recorded indexes lowest first, renumbers, selects them and restores the focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;

namespace Ralsalor.Business.Command
{
    /// <summary>
    /// Removes selected markers.
    /// </summary>
    public class RemoveMarkerCommand : MarkerOrderChangingCommand, ITrackableCommand
    {
        private readonly INavigatorViewModelCore _viewModel;
        /// <summary>
        /// Keyed by each marker's index in MarkerControllers when the command was built; Execute
        /// and Undo depend on these indexes.
        /// </summary>
        private readonly Dictionary<int, IMarkerController> _removedMarkerControllers;
        private readonly IEventAggregator _eventAggregator;
        private readonly IEditableGridComponentViewModel _focusedSizeComponent;

        /// <summary>
        /// Inits a new instance of RemoveMarkerCommand class.
        /// </summary>
        /// <param name="viewModel">Contains markers to be removed.</param>
        /// <param name="forCut">Markers to remove.</param>
        /// <param name="eventAggregator">Needed for focus changing.</param>
        public RemoveMarkerCommand(INavigatorViewModelCore viewModel, IEnumerable<IMarkerController> forCut,
                                   IEventAggregator eventAggregator)
        {
            _viewModel = viewModel;
            _eventAggregator = eventAggregator;

            IList<IMarkerController> controllers = forCut as IList<IMarkerController> ?? forCut.ToList();
            // ToDictionary throws on a repeated key, so the same controller must not appear twice,
            // and two controllers missing from the list would both get index -1.
            _removedMarkerControllers = controllers.ToDictionary(OriginalIndex);

            // Called while the command is being built, before Execute runs.
            controllers.ForEach(controller => controller.WasRemoved());

            if (controllers.Count == 1)
            {
                // Taken only when exactly one marker is removed; with several markers no focus is
                // saved or restored.
                _focusedSizeComponent = controllers[0].ViewModel?.ComponentsViewModel?.OfType<IEditableGridComponentViewModel>().FirstOrDefault(componentViewModel => componentViewModel.IsFocused);
            }
        }

        /// <summary>
        /// Executes removing.
        /// </summary>
        public virtual void Execute()
        {
            // Marker-board focused component changed
            if (_focusedSizeComponent != null)
            {
                _focusedSizeComponent.IsFocused = false;
            }

            // Sorted highest first, so taking items out in this order leaves the lower indexes
            // pointing at the same items.
            List<int> removeAtKeys = _removedMarkerControllers.Keys.OrderByDescending(x => x).ToList();
            _viewModel.MarkerControllers.RemoveRangeAt(removeAtKeys);

            // Min throws on an empty sequence, so the command needs at least one marker to remove.
            int indexToSelect = removeAtKeys.Min();
            // For example, removing indexes 1 and 3 from five markers leaves three, and the
            // markers now at indexes 1 and 2 get numbers 2 and 3.
            FixOrderingNumber(indexToSelect, _viewModel.MarkerControllers);
            _viewModel.SelectedMarkerControllers.Clear();
            if (indexToSelect > _viewModel.MarkerControllers.Count - 1)
            {
                // Puts the index on the last marker left, Count - 1: removing indexes 3 and 4 from
                // five leaves three, so 3 becomes 3 - (3 - 3 + 1) = 2.
                indexToSelect -= indexToSelect - _viewModel.MarkerControllers.Count + 1;
            }

            // When every marker was removed the index is -1 and nothing gets selected.
            if (indexToSelect >= 0)
            {
                _viewModel.SelectedMarkerControllers.Add(_viewModel.MarkerControllers[indexToSelect]);
            }

            _eventAggregator.GetEvent<FocusChangedEvent>().Publish(null);
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);

            // to refresh readonly status
            _viewModel.MarkerLengthChanged();
        }

        /// <summary>
        /// Undoes removing.
        /// </summary>
        public virtual void Undo()
        {
            List<int> removeAtKeys = _removedMarkerControllers.Keys.OrderBy(x => x).ToList();
            // Inserting in ascending key order puts each marker back at its original index,
            // because every lower index is already filled.
            _viewModel.MarkerControllers.InsertRange(_removedMarkerControllers.OrderBy(pair => pair.Key).ToDictionary(pair => pair.Key, pair => pair.Value));
            _viewModel.SelectedMarkerControllers.Clear();
            _viewModel.SelectedMarkerControllers.AddRange(_removedMarkerControllers.Values.ToList());
            // Renumbering starts one index past the lowest restored marker; with a lowest key of
            // 1, markers from index 2 onward are renumbered.
            FixOrderingNumber(removeAtKeys.Min() + 1, _viewModel.MarkerControllers);

            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);

            // to refresh readonly status
            _viewModel.MarkerLengthChanged();

            // With no saved component, focus is reset through the event, as Execute does.
            if (_focusedSizeComponent == null)
            {
                _eventAggregator.GetEvent<FocusChangedEvent>().Publish(null);
            }
            else
            {
                _focusedSizeComponent.IsFocused = true;
            }
        }

        private int OriginalIndex(IMarkerController controller)
        {
            // IndexOf returns -1 for a controller that is not in the list.
            return _viewModel.MarkerControllers.IndexOf(controller);
        }
    }
}
