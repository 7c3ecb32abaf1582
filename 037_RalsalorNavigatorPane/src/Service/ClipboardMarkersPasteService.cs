/*
 * Pastes markers stored on the clipboard under the full type name of MarkersClipboard. The current
 * navigator view model is tracked through NavigatorViewModelCreatedEvent. IsSupported reads the
 * stored data and asks the management service whether its device fits the current printer. Paste
 * builds a paste command from that data and the document template content, then publishes it for
 * undo/redo.
 */
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.ViewModels;
using System;

namespace Ralsalor.NavigatorPane.Service
{
    public class ClipboardMarkersPasteService : IClipboardPasteService
    {
        /// <summary>
        /// The format key is the CLR full name of MarkersClipboard, so data must be stored under
        /// exactly that name to be found.
        /// </summary>
        private readonly string markersClipboardType = typeof(MarkersClipboard).FullName;

        private readonly IEventAggregator eventAggregator;
        private readonly Func<IPasteCommand> createPasteCommand;
        private readonly INavigatorManagementService navigatorManagementService;
        private INavigatorViewModelCore? navigatorViewModelCore;

        public ClipboardMarkersPasteService(
            IEventAggregator eventAggregator,
            Func<IPasteCommand> createPasteCommand,
            INavigatorManagementService navigatorManagementService)
        {
            this.eventAggregator = eventAggregator;
            this.createPasteCommand = createPasteCommand;
            this.navigatorManagementService = navigatorManagementService;
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(OnViewModelChanged);
        }

        private void OnViewModelChanged(INavigatorViewModelCore navigatorViewModel)
        {
            navigatorViewModelCore = navigatorViewModel;
        }

        public bool IsSupported(IDataObjectWrapper dataObject)
        {
            if (!dataObject.GetDataPresent(markersClipboardType))
            {
                return false;
            }
            // Present but null data is rejected as well.
            var clipboardData = dataObject.GetData<IMarkersClipboard>(markersClipboardType);
            if (clipboardData == null)
            {
                return false;
            }
            // The clipboard's DeviceId is passed as the first argument to CanChangePrinter.
            var mediaId = clipboardData.DeviceId;
            // -1 is used when no view model has been received.
            var devideId = navigatorViewModelCore?.PrinterId ?? -1;
            var result = navigatorManagementService.CanChangePrinter(mediaId, devideId);
            // Only the PrinterChange result counts as supported; every other mode rejects the
            // paste.
            return result == PrinterChangeModes.PrinterChange;
        }

        public void Paste(IDataObjectWrapper dataObject)
        {
            // No null checks are made; Paste relies on IsSupported having succeeded with the same
            // data object.
            var copyData = dataObject.GetData<IMarkersClipboard>(markersClipboardType);
            var command = createPasteCommand();
            command.SetFromClipboard(copyData, navigatorViewModelCore.DocumentTemplateContent);
            // The as-cast leaves ViewModel null when the core view model is not an
            // INavigatorViewModel.
            command.ViewModel = navigatorViewModelCore as INavigatorViewModel;

            eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }
    }
}
