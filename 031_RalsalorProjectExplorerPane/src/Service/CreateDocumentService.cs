/*
 * Provides commands to open the backstage, remove the selected marking document and duplicate it,
 * plus an asynchronous path that creates a new document. Two fields, the selected document and the
 * read-only flag, are kept current by event subscriptions. Both feed IsDocumentOpened, the shared
 * can-execute check of the remove and duplicate commands, which are re-queried whenever either
 * field changes. Creating and duplicating first ask the unsaved-changes service and stop if it
 * returns false. Each action takes a fresh command object from the facade, passes it the selected
 * document where needed, then executes it.
 */
using Prism;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Service;
using Ralsalor.Business.Views;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.ProjectExplorerPane.Properties;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Ralsalor.ProjectExplorerPane.Service
{
    /// <summary>
    /// Creates a new marking document.
    /// </summary>
    [CLSCompliant(false)]
    public class CreateDocumentService : ICreateDocumentService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IShellViewModel _shellViewModel;
        private readonly ICreateDocumentCommandsFacade _createDocumentCommandsFacade;
        private readonly IUnsavedChangesService _unsavedChangesService;
        /// <summary>
        /// Null until a document is selected; a null here disables remove and duplicate.
        /// </summary>
        private IMarkingDocument _selectedMarkingDocument;
        private bool _readOnlySolution;
        private readonly DelegateCommand _openBackstageCommand;
        private readonly DelegateCommand _removeDocumentCommand;
        private readonly DelegateCommand _duplicateDocumentCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateDocumentService"/> class.
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="shellViewModel"></param>
        /// <param name="createDocumentCommandsFacade"></param>
        /// <param name="unsavedChangesService"></param>
        public CreateDocumentService(IEventAggregator eventAggregator, IShellViewModel shellViewModel,
            ICreateDocumentCommandsFacade createDocumentCommandsFacade, IUnsavedChangesService unsavedChangesService)
        {
            _eventAggregator = eventAggregator;
            _shellViewModel = shellViewModel;
            _createDocumentCommandsFacade = createDocumentCommandsFacade;
            _unsavedChangesService = unsavedChangesService;

            // The null-conditional call skips the subscription when GetEvent returns null.
            eventAggregator.GetEvent<SelectedMarkingDocumentEvent>()
                ?.Subscribe(OnSelectedMarkingDocumentChanged);
            eventAggregator.GetEvent<ReadOnlySolutionEvent>()
                ?.Subscribe(value =>
                {
                    _readOnlySolution = value;
                    DuplicateDocumentCommand.RaiseCanExecuteChanged();
                    RemoveDocumentCommand.RaiseCanExecuteChanged();
                });

            // The remove and duplicate commands share one can-execute check, so they are always
            // enabled or disabled together.
            _openBackstageCommand = new DelegateCommand(OpenBackstage);
            _removeDocumentCommand = new DelegateCommand(RemoveDocument, IsDocumentOpened);
            _duplicateDocumentCommand = new DelegateCommand(DuplicateDocument, IsDocumentOpened);
        }

        /// <summary>
        /// Gets the open backstage command.
        /// </summary>
        /// <value>
        /// The open backstage command.
        /// </value>
        public DelegateCommand OpenBackstageCommand
        {
            get { return _openBackstageCommand; }
        }

        /// <summary>
        /// Gets the remove document command.
        /// </summary>
        /// <value>
        /// The remove document command.
        /// </value>
        public DelegateCommand RemoveDocumentCommand
        {
            get { return _removeDocumentCommand; }
        }

        /// <summary>
        /// Gets the duplicate document command.
        /// </summary>
        /// <value>
        /// The duplicate document command.
        /// </value>
        public DelegateCommand DuplicateDocumentCommand
        {
            get { return _duplicateDocumentCommand; }
        }

        /// <summary>
        /// Creates a new document asynchronous.
        /// </summary>
        /// <param name="newDocumentRequest">The request object which contains the chosen options from the UI.</param>
        public async Task CreateNewDocument(NewDocumentRequest newDocumentRequest)
        {
            // A false answer from the confirmation (for example a cancelled dialog) leaves the
            // current document and selection untouched.
            if (!await _unsavedChangesService.ShowUnsavedChangesConfirmation())
                return;

            // Publishing a null selection clears this class's selected document through
            // OnSelectedMarkingDocumentChanged and disables remove and duplicate before the new
            // document is built.
            _eventAggregator.GetEvent<SelectedMarkingDocumentEvent>().Publish(null);

            //create the new document
            var newDoc = _createDocumentCommandsFacade.CreateNewDocument();
            // The backstage closes only when creation reports success; on false it stays open so
            // the user can change the request.
            if (await newDoc.Execute(newDocumentRequest))
                _shellViewModel.IsBackstageOpen = false;
        }

        private void RemoveDocument()
        {
            var removeDoc = _createDocumentCommandsFacade.RemoveDocument();
            removeDoc.SetCommandParameters(_selectedMarkingDocument);
            // Subscribers are notified before the removal runs, so they still receive the document
            // while it exists.
            _eventAggregator.GetEvent<RemovingMarkingDocumentEvent>().Publish(_selectedMarkingDocument);

            removeDoc.Execute();
        }

        /// <summary>
        /// Declared async void to fit the command's Action delegate, so the command returns without
        /// waiting for the dialog or the duplication.
        /// </summary>
        private async void DuplicateDocument()
        {
            var confirmationResult = await _unsavedChangesService.ShowMustBeSavedConfirmation(Resources.DuplicateDocumentConfirmTitle,
                Resources.DuplicateDocumentConfirmContent,
                MessageBoxButton.OKCancel, MessageBoxImage.Question);

            // Cancelling or failing the must-be-saved step ends here without duplicating.
            if (!confirmationResult)
                return;

            var dupDoc = _createDocumentCommandsFacade.DuplicateDocument();
            dupDoc.SetCommandParameters(_selectedMarkingDocument);
            dupDoc.Execute();
        }

        private bool IsDocumentOpened()
        {
            // Example: with a document selected but a read-only solution this returns false, and
            // both commands are disabled.
            return _selectedMarkingDocument != null && !_readOnlySolution;
        }

        private void OnSelectedMarkingDocumentChanged(IMarkingDocument newDocument)
        {
            _selectedMarkingDocument = newDocument;

            DuplicateDocumentCommand.RaiseCanExecuteChanged();
            RemoveDocumentCommand.RaiseCanExecuteChanged();
        }

        private void OpenBackstage()
        {
            _shellViewModel.IsBackstageOpen = true;
        }
    }
}
