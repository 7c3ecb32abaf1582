/*
 * Copies the navigator's selected markers to the clipboard. It tracks the current view model and
 * the focused editable grid component through aggregator events. IsSupported gates Copy, which
 * asks the factory for a clipboard representation of the selection and hands it to the clipboard
 * wrapper.
 */
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Factories;

namespace Ralsalor.NavigatorPane.Service
{
    public class ClipboardMarkersCopyService : IClipboardCopyService
    {
        private readonly IMarkersClipboardFactory markersClipboardFactory;
        private readonly IClipboardWrapper clipboardWrapper;
        /// <summary>
        /// Null whenever focus is on a null or non-editable component.
        /// </summary>
        private IEditableGridComponentViewModel? focusedEditableGridComponent;
        private INavigatorViewModelCore? navigatorViewModelCore;

        public ClipboardMarkersCopyService(
            IEventAggregator eventAggregator,
            IMarkersClipboardFactory markersClipboardFactory,
            IClipboardWrapper clipboardWrapper)
        {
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
                focusedEditableGridComponent = null;
                return;
            }

            focusedEditableGridComponent = editableGridComponentViewModel;
        }

        public bool IsSupported()
        {
            // A null view model or selection makes the lifted comparison false, so at least one
            // marker must be selected. Any focused editable component disables marker copy,
            // leaving copying to the focused editor.
            return navigatorViewModelCore?.SelectedMarkerControllers?.Count > 0
                   && focusedEditableGridComponent == null;
        }

        public void Copy()
        {
            // No null checks are made here; Copy expects IsSupported to have returned true.
            var selectedMarkers = navigatorViewModelCore.SelectedMarkerControllers;
            var copyMarkers = markersClipboardFactory.CreateFor(navigatorViewModelCore, selectedMarkers);
            clipboardWrapper.SetDataObject(copyMarkers);
        }
    }
}
