using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.ProjectExplorerPane.Properties;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Ralsalor.ProjectExplorerPane.Service
{
    /// <summary>
    /// Service for handling unsaved changes for projects or marking documents.
    /// </summary>
    /// <seealso cref="Ralsalor.Core.Services.IUnsavedChangesService" />
    [CLSCompliant(false)]
    public class UnsavedChangesService : IUnsavedChangesService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly ISaveDocumentService _saveDocumentService;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Set by UnsavedChangesEvent and cleared here after discard or before save-as; drives both
        /// the prompt and app-close checks.
        /// </summary>
        private bool _unsavedChanges;
        /// <summary>
        /// Null means the save-as outcome is still pending; true or false is the answer published
        /// by ProjectSavedAsEvent.
        /// </summary>
        private bool? _isSavedAs;

        private bool _backstageOpened;
        /// <summary>
        /// The flags below are written by event handlers and read by the polling loop, so both
        /// sides take this lock.
        /// </summary>
        readonly object LockObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="UnsavedChangesService"/> class.
        /// </summary>
        /// <param name="interactionViewModel">The interaction service.</param>
        /// <param name="saveDocumentService">The save project service.</param>
        /// <param name="eventAggregator">The event aggregator</param>
        public UnsavedChangesService(IInteractionViewModel interactionViewModel,
            ISaveDocumentService saveDocumentService, IEventAggregator eventAggregator)
        {
            _interactionViewModel = interactionViewModel;
            _saveDocumentService = saveDocumentService;
            _eventAggregator = eventAggregator;

            _eventAggregator.GetEvent<UnsavedChangesEvent>().Subscribe(OnUnSavedChanges);

            _eventAggregator.GetEvent<BackstageOpenedEvent>()
                .Subscribe(isOpened =>
                {
                    lock (LockObject)
                        _backstageOpened = isOpened;
                });

            _eventAggregator.GetEvent<ProjectSavedAsEvent>()
                .Subscribe(isSaved =>
                {
                    lock (LockObject)
                        _isSavedAs = isSaved;
                });
        }

        /// <summary>
        /// Shows the unsaved changes confirmation.
        /// </summary>
        /// <param name="onProjectClose">If true, is called when the project is closed.</param>
        /// <returns></returns>
        public async Task<bool> ShowUnsavedChangesConfirmation(bool onProjectClose = false)
        {
            return await ShowMustBeSavedConfirmation(Resources.UnsavedDocumentConfirmTitle,
                Resources.UnsavedDocumentConfirmContent,
                MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation, onProjectClose);
        }

        /// <summary>
        /// Shows the must be saved confirmation.
        /// </summary>
        /// <param name="confirmTitle">The confirm title.</param>
        /// <param name="confirmContent">The confirm content.</param>
        /// <param name="messageBoxButton">The message box button.</param>
        /// <param name="messageBoxImage">The message box image.</param>
        /// <param name="onProjectClose">If true, is called when the project is closed.</param>
        /// <returns></returns>
        public async Task<bool> ShowMustBeSavedConfirmation(string confirmTitle, string confirmContent, MessageBoxButton messageBoxButton,
            MessageBoxImage messageBoxImage, bool onProjectClose = false)
        {
            var isQuietSave = _saveDocumentService.IsQuietSave();
            // With a quiet save a project close always proceeds, even with no pending changes;
            // otherwise no changes means continue with no dialog.
            if (!(isQuietSave && onProjectClose || _unsavedChanges))
                return true;
            // Outside project close a quiet save needs no dialog; its result decides whether the
            // caller goes on.
            if (!onProjectClose && isQuietSave)
                return await _saveDocumentService.SaveQuietMarkingDocument();

            var confirm = new CancelableConfirmation
            {
                Title = confirmTitle,
                Content = confirmContent,
                Buttons = messageBoxButton,
                Icon = messageBoxImage
            };

            // The dialog result is read right after this call, so the call has to complete only
            // once the user has answered.
            _interactionViewModel.ShowConfirmationDialog(confirm);

            if (confirm.Confirmed)
            {
                if (_saveDocumentService.IsBackstageSaveAsRequired())
                {
                    return await ShowSaveAsBackstageAndWaitForSaveDialog();
                }
                else
                {
                    return await _saveDocumentService.SaveMarkingDocument();
                }
            }
            else
            {
                // Neither confirmed nor cancelled means the user picked No: the changes are
                // discarded and the caller continues.
                if (!confirm.Confirmed && !confirm.Canceled)
                {
                    _unsavedChanges = false;
                    _saveDocumentService.DiscardMarkingDocumentChanges();
                }

                // Cancel returns false so the caller aborts.
                return !confirm.Canceled;
            }
        }

        /// <summary>
        /// Gets a value indicating whether cancel closing operation of the Application.
        /// </summary>
        public bool CancelAppClosing => _saveDocumentService.IsLongRunningSave(_unsavedChanges);

        private async Task<bool> ShowSaveAsBackstageAndWaitForSaveDialog()
        {
            // Cleared before waiting and set again below if the save-as does not complete.
            _unsavedChanges = false;
            _isSavedAs = null;
            _eventAggregator.GetEvent<OpenSpecificBackstageItemEvent>().Publish((int)BackstageItemsPriority.ItemSaveAs);
            // Set here rather than waiting for BackstageOpenedEvent, so the loop doesn't quit
            // before the backstage reports itself open.
            lock (LockObject)
                _backstageOpened = true;

            // wait for save or user cancellation
            while (true)
            {
                // The loop ends when the backstage closes without a save or a save-as result
                // arrives, polling every 250 ms without blocking the UI thread.
                lock (LockObject)
                    if (!_backstageOpened || _isSavedAs != null) break;
                
                await Task.Delay(250);
            }

            // Closing the backstage with no result counts as not saved.
            var result = _isSavedAs != null && _isSavedAs.Value;
            if (!result)
                _unsavedChanges = true;

            return result;
        }

        private void OnUnSavedChanges(bool unSavedChanges)
        {
            _unsavedChanges = unSavedChanges;
        }
    }
}
