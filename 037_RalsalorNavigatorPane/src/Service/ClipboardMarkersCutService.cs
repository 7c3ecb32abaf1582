/*
 * Cuts the navigator's selected markers. It is gated the same way as marker copy: at least one
 * marker must be selected and no editable grid component may have focus. Cut puts the factory's
 * clipboard representation on the clipboard straight away. It then publishes a CutCommand on
 * RunUndoRedoCommandEvent, so the removal itself goes through undo/redo.
 */
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.Factories;

namespace Ralsalor.NavigatorPane.Service
{
    public class ClipboardMarkersCutService : IClipboardCutService
    {
        private readonly IMarkersClipboardFactory markersClipboardFactory;
        private readonly IClipboardWrapper clipboardWrapper;
        private readonly IEventAggregator eventAggregator;
        private IEditableGridComponentViewModel? focusedView;
        private INavigatorViewModelCore? navigatorViewModelCore;

        public ClipboardMarkersCutService(
            IEventAggregator eventAggregator,
            IMarkersClipboardFactory markersClipboardFactory,
            IClipboardWrapper clipboardWrapper)
        {
            this.eventAggregator = eventAggregator;
            this.markersClipboardFactory = markersClipboardFactory;
            this.clipboardWrapper = clipboardWrapper;
            eventAggregator.GetEvent<FocusChangedEvent>().Subscribe(OnFocusChanged);
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(OnViewModelChanged);
        }

        private void OnViewModelChanged(INavigatorViewModelCore navigatorViewModel)
        {
            navigatorViewModelCore = navigatorViewModel;
        }

        private void OnFocusChanged(IGridComponentViewModel e)
        {
            var editableGridComponentViewModel = e as IEditableGridComponentViewModel;
            if (editableGridComponentViewModel == null)
            {
                focusedView = null;
                return;
            }

            focusedView = editableGridComponentViewModel;
        }

        public bool IsSupported()
        {
            // Null view model or selection yields false; a focused editor disables marker cut.
            return navigatorViewModelCore?.SelectedMarkerControllers?.Count > 0
                   && focusedView == null;
        }

        public void Cut()
        {
            // No null checks are made here; Cut relies on IsSupported having returned true.
            var selectedMarkers = navigatorViewModelCore.SelectedMarkerControllers;
            var copyMarkers = markersClipboardFactory.CreateFor(navigatorViewModelCore, selectedMarkers);
            // The clipboard is filled here, before the command is published, and not by the
            // command itself.
            clipboardWrapper.SetDataObject(copyMarkers);

            // Wraps the same clipboard object as IClipboardData for the command.
            var removeCommandData = new RemoveCommandData(copyMarkers);

            // The command receives the selection, the aggregator, the wrapper and the raw
            // clipboard object.
            var command = new CutCommand(navigatorViewModelCore, selectedMarkers, eventAggregator, removeCommandData, copyMarkers);

            eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        /// <summary>
        /// Minimal holder that exposes the markers clipboard through the IClipboardData interface.
        /// </summary>
        class RemoveCommandData : IClipboardData
        {
            private IMarkersClipboard data;

            public RemoveCommandData(IMarkersClipboard copyMarkers)
            {
                Data = copyMarkers;
            }

            public IMarkersClipboard Data
            {
                get => data;
                set => data = value;
            }
        }
    }
}
