using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Ribbon.Services;
using BusinessResources = Ralsalor.Business.Properties.Resources;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Opens a project file: the one given, or one the user picks, after the unsaved changes of
    /// the open project are dealt with.
    /// </summary>
    public class OpenProjectService : IOpenProjectService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IUnsavedChangesService _unsavedChangesService;

        public OpenProjectService(IEventAggregator eventAggregator, IInteractionViewModel interactionViewModel, IUnsavedChangesService unsavedChangesService)
        {
            _eventAggregator = eventAggregator;
            _interactionViewModel = interactionViewModel;
            _unsavedChangesService = unsavedChangesService;
        }

        /// <summary>
        /// Without a file name the user picks the file. Async void: it runs from commands, which do
        /// not wait for it.
        /// </summary>
        public async void OpenProject(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                fileName = SelectProjectFile(null);
                if (fileName == null)
                {
                    return;
                }
            }

            // Cancelling the unsaved-changes prompt keeps the open project.
            if (!await _unsavedChangesService.ShowUnsavedChangesConfirmation())
            {
                return;
            }

            _eventAggregator.GetEvent<ProjectOpenedEvent>().Publish(new SqliteConnectionData(fileName));
        }

        public void OpenDirectory(string initialDirectory)
        {
            var fileName = SelectProjectFile(initialDirectory);
            if (fileName != null)
            {
                OpenProject(fileName);
            }
        }

        /// <summary>
        /// The picked file, or null when the dialog was cancelled.
        /// </summary>
        private string SelectProjectFile(string initialDirectory)
        {
            var notification = new SelectFileNotification
            {
                OpenSaveDialog = false,
                InitialDirectory = initialDirectory,
                Filter = BusinessResources.RalsalorFile
            };
            _interactionViewModel.ShowFileDialog(notification, n => { });

            return notification.Result == true && !string.IsNullOrEmpty(notification.FileName) ? notification.FileName : null;
        }
    }
}
