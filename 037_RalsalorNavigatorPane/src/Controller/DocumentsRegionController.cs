/*
 * Shows the navigator for the marking document that the event aggregator reports as selected, then
 * publishes the resulting navigator view model, or null, so other listeners know what is open. The
 * constructor subscribes to the document-selection and read-only events. The read-only flag is
 * cached in a field and copied into a view model only when a document is shown. A null document,
 * or one that fails the version check, removes the document view instead; a failed version check
 * also raises an OK-only warning dialog.
 */
using Ralsalor.Business.Events;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Prism.Events;
using System;

namespace Ralsalor.NavigatorPane.Controller
{
    [System.CLSCompliant(false)]
    public class DocumentsRegionController
    {
        private readonly Service.IDocumentRegionService regionService;
        private readonly IEventAggregator eventAggregator;
        private readonly Func<Core.Views.INavigatorViewModelCore> createNavigatorViewModelCore;
        private readonly IDocumentVersionCheckerService _documentVersionCheckerService;
        private readonly Business.Views.IShellViewModel _shellViewModel;

        /// <summary>
        /// Last value received from the read-only solution event, false until one arrives; changing
        /// it does not touch a view model that is already shown.
        /// </summary>
        private bool _isReadOnly;

        public DocumentsRegionController(
            Service.IDocumentRegionService documentRegionService,
            IEventAggregator eventAggregator,
            Func<Core.Views.INavigatorViewModelCore> createNavigatorViewModelCore,
            IDocumentVersionCheckerService documentVersionCheckerService,
            Business.Views.IShellViewModel shellViewModel)
        {
            _documentVersionCheckerService = documentVersionCheckerService;
            _shellViewModel = shellViewModel;

            this.regionService = documentRegionService;
            this.createNavigatorViewModelCore = createNavigatorViewModelCore;
            this.eventAggregator = eventAggregator;
            this.eventAggregator.GetEvent<SelectedMarkingDocumentEvent>().Subscribe(ShowView);
            this.eventAggregator.GetEvent<ReadOnlySolutionEvent>()?.Subscribe(ReadOnlySolutionEvent);
        }

        private void ReadOnlySolutionEvent(bool args)
        {
            _isReadOnly = args;
        }

        private void ShowView(IMarkingDocument markingDocument)
        {
            // Stays null on both early-exit paths, so subscribers to the created event receive
            // null when no navigator is shown.
            Core.Views.INavigatorViewModelCore navigatorViewModelCore = null;
            if (markingDocument == null)
            {
                this.regionService.RemoveDocumentView();
                eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Publish(navigatorViewModelCore);
                return;
            }

            if (!_documentVersionCheckerService.CheckVersionCompatibility(markingDocument))
            {
                this.regionService.RemoveDocumentView();
                eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Publish(navigatorViewModelCore);
                // The dialog text is the resource text with the document version appended
                // directly, so any separator must come from the resource.
                this.ShowDialog(Properties.Resources.DocumentVersionCompatibilityDialogTitle, Properties.Resources.DocumentVersionCompatibilityDialogText + markingDocument.Version);
                return;
            }

            var navigatorView = this.regionService.CreateDocumentView();
            // A view that already carries a view model is reused with it, so repeated selections
            // swap the opened document instead of building a new model each time.
            var createNavigator = navigatorView.ViewModel == null;
            navigatorViewModelCore = createNavigator ? this.createNavigatorViewModelCore() : navigatorView.ViewModel;
            // The read-only flag is set before the document is assigned, so the model already
            // holds it when it receives the document.
            navigatorViewModelCore.IsReadOnly = _isReadOnly;
            if (createNavigator)
            {
                navigatorView.ViewModel = navigatorViewModelCore;
            }

            navigatorViewModelCore.OpenedDocument = markingDocument;
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Publish(navigatorViewModelCore);
        }

        private void ShowDialog(string title, string text)
        {
            var note = new Core.Interaction.CancelableConfirmation()
            {
                Title = title,
                Buttons = System.Windows.MessageBoxButton.OK,
                Icon = System.Windows.MessageBoxImage.Exclamation,
                Content = text
            };
            _shellViewModel.Interactions.ShowConfirmationDialog(note);
        }
    }
}
