using System.Collections.Generic;
using System.Linq;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable insertion of new markers after the last selected marker, or at the end when
    /// nothing is selected. The markers are made on the first Execute; a redo inserts the same
    /// controllers again. The new markers become the selection, and Undo gives the previous
    /// selection back. A derived command may replace a lone empty marker of the document, which
    /// Undo puts back.
    /// </summary>
    public abstract class InsertMarkersCommandBase : MarkerOrderChangingCommand, ITrackableCommand
    {
        private readonly IEventAggregator _eventAggregator;
        private IList<IMarkerController> _insertedControllers;
        private IList<IMarkerController> _previousSelection;
        private IMarkerController _replacedEmptyController;
        private int _insertIndex;

        protected InsertMarkersCommandBase(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        protected abstract INavigatorViewModelCore Navigator { get; }

        /// <summary>
        /// True when a document holding a single marker without text gets the new markers in its
        /// place.
        /// </summary>
        protected virtual bool ReplacesEmptyMarker => false;

        /// <summary>
        /// The controllers of the new markers; called once, with the index the first one gets.
        /// </summary>
        protected abstract IList<IMarkerController> CreateMarkerControllers(int insertIndex);

        /// <summary>
        /// Runs after the markers are in the list and selected.
        /// </summary>
        protected virtual void MarkersInserted(IList<IMarkerController> controllers)
        {
        }

        public virtual void Execute()
        {
            var markerControllers = Navigator.MarkerControllers;
            if (_insertedControllers == null)
            {
                _previousSelection = Navigator.SelectedMarkerControllers.ToList();
                var last = _previousSelection.LastOrDefault();
                _insertIndex = last == null ? markerControllers.Count : markerControllers.IndexOf(last) + 1;
                if (ReplacesEmptyMarker && markerControllers.Count == 1 && !markerControllers[0].ViewModel.GetComponentsModel().Any())
                {
                    _replacedEmptyController = markerControllers[0];
                    _insertIndex = 0;
                }

                _insertedControllers = CreateMarkerControllers(_insertIndex);
            }

            if (_replacedEmptyController != null)
            {
                _replacedEmptyController.WasRemoved();
                markerControllers.Remove(_replacedEmptyController);
            }

            markerControllers.InsertRange(_insertIndex, _insertedControllers);
            FixOrderingNumber(0, markerControllers);
            Navigator.SelectedMarkerControllers.ReplaceRange(_insertedControllers);
            Changed();
            if (_insertedControllers.Count > 0)
            {
                Navigator.ScrollToMarkerController(_insertedControllers.Last());
            }

            MarkersInserted(_insertedControllers);
        }

        public virtual void Undo()
        {
            if (_insertedControllers == null)
            {
                return;
            }

            var markerControllers = Navigator.MarkerControllers;
            Navigator.SelectedMarkerControllers.Clear();
            foreach (var controller in _insertedControllers)
            {
                controller.WasRemoved();
            }

            markerControllers.RemoveRange(_insertedControllers);
            if (_replacedEmptyController != null)
            {
                markerControllers.Insert(0, _replacedEmptyController);
            }

            FixOrderingNumber(0, markerControllers);
            Navigator.SelectedMarkerControllers.AddRange(_previousSelection.Where(markerControllers.Contains).ToList());
            Changed();
        }

        private void Changed()
        {
            Navigator.MarkerLengthChanged();
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }
    }
}
