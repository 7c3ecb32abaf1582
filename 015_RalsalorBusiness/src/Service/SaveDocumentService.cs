using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Properties;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Business.Wrappers;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.Service
{
    /// <summary>
    /// Saves the document of the current navigator (the one announced last by
    /// NavigatorViewModelCreatedEvent) through the project database facade, which picks the
    /// connector of the open connection. Save As writes a fresh copy of the whole project into a new
    /// project file and opens that file.
    /// </summary>
    [CLSCompliant(false)]
    public class SaveDocumentService : ISaveDocumentService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectDatabaseFacade _projectDatabaseFacade;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IEnvironmentWrapper _environmentWrapper;
        private readonly IDuplicateDocumentService _duplicateDocumentService;
        private readonly IProjectsAccessService _projectsAccessService;
        private readonly IConnectionDataStorage _connectionDataStorage;
        private INavigatorViewModelCore _navigatorViewModel;

        public SaveDocumentService(IEventAggregator eventAggregator, IProjectDatabaseFacade projectDatabaseFacade,
            IInteractionViewModel interactionViewModel, IEnvironmentWrapper environmentWrapper, IDuplicateDocumentService duplicateDocumentService,
            IProjectsAccessService projectsAccessService, IConnectionDataStorage connectionDataStorage)
        {
            _eventAggregator = eventAggregator;
            _projectDatabaseFacade = projectDatabaseFacade;
            _interactionViewModel = interactionViewModel;
            _environmentWrapper = environmentWrapper;
            _duplicateDocumentService = duplicateDocumentService;
            _projectsAccessService = projectsAccessService;
            _connectionDataStorage = connectionDataStorage;

            SaveCommand = new DelegateCommand(async () => await SaveMarkingDocument());
            SaveAsCommand = new DelegateCommand<string>(ShowSaveAsDialog);

            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(navigator => _navigatorViewModel = navigator, true);
        }

        public DelegateCommand SaveCommand { get; }

        /// <summary>
        /// Takes the folder the save dialog starts in.
        /// </summary>
        public DelegateCommand<string> SaveAsCommand { get; }

        public void AddAndSaveLogToDocument(IMarkingDocument document, LogAction logAction)
        {
            AddLog(document, logAction);
            _projectDatabaseFacade.SaveMarkerSetAsync(document).GetAwaiter().GetResult();
        }

        /// <summary>
        /// With no document open there is nothing to save, which counts as success.
        /// </summary>
        public async Task<bool> SaveMarkingDocument()
        {
            var document = _navigatorViewModel?.OpenedDocument;
            if (document == null)
            {
                return true;
            }

            UpdateDocumentToCurrentState(document);
            AddLog(document, LogAction.Saved);

            if (!await _projectDatabaseFacade.SaveDataAsync(document, document.Project))
            {
                ShowSaveError();
                return false;
            }

            _eventAggregator.GetEvent<SavedMarkingDocumentEvent>().Publish(document);
            _eventAggregator.GetEvent<UnsavedChangesEvent>().Publish(false);
            return true;
        }

        /// <summary>
        /// The save itself asks nothing, so the quiet save is the same save.
        /// </summary>
        public Task<bool> SaveQuietMarkingDocument() => SaveMarkingDocument();

        /// <summary>
        /// The stored document only changes when it is saved, so dropping the changes leaves it as
        /// it is and only clears the unsaved state.
        /// </summary>
        public void DiscardMarkingDocumentChanges()
        {
            _eventAggregator.GetEvent<UnsavedChangesEvent>().Publish(false);
        }

        /// <summary>
        /// Creates the project file (an existing one is replaced), writes a copy of the open project
        /// with the current state of its document into it, then opens the new file. The loaded
        /// entities carry the ids of the open store, so each document is copied as a duplicate is.
        /// When the write fails, the session goes back to the open project, the backstage closes and
        /// the save error shows (as the cloud Save As reports it), and the result is false. With no
        /// document open there is nothing to save, which counts as success.
        /// </summary>
        public bool SaveAsFile(string fileName)
        {
            var document = _navigatorViewModel?.OpenedDocument;
            if (document == null)
            {
                return true;
            }

            UpdateDocumentToCurrentState(document);
            var project = new Project { Name = document.Project.Name };
            foreach (var source in document.Project.Documents)
            {
                _duplicateDocumentService.DuplicateDocumentEntity(source, project, true);
            }

            var connectionData = new SqliteConnectionData(fileName);
            try
            {
                _projectDatabaseFacade.CreateNewProject(connectionData, project).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                _projectsAccessService.SwitchDatabase(_connectionDataStorage.ConnectionData);
                _eventAggregator.GetEvent<CloseBackstageEvent>().Publish(true);
                ShowSaveError();
                return false;
            }

            _eventAggregator.GetEvent<SavedMarkingDocumentEvent>().Publish(document);
            _eventAggregator.GetEvent<UnsavedChangesEvent>().Publish(false);
            _eventAggregator.GetEvent<ProjectOpenedEvent>().Publish(connectionData);
            return true;
        }

        public void ShowSaveError()
        {
            _interactionViewModel.ShowConfirmationDialog(new CancelableConfirmation
            {
                Content = Resources.UnableToSaveProjectPopupContent,
                Buttons = MessageBoxButton.OK,
                Icon = MessageBoxImage.Error
            });
        }

        /// <summary>
        /// Writes media, printer, template, document settings and the markers of the current
        /// navigator into the document. Returns false when the navigator does not show the
        /// document.
        /// </summary>
        public bool UpdateDocumentToCurrentState(IMarkingDocument doc)
        {
            var navigator = _navigatorViewModel;
            if (doc == null || navigator == null || !ReferenceEquals(navigator.OpenedDocument, doc) || navigator.DocumentSettings == null)
            {
                return false;
            }

            var documentSettings = navigator.DocumentSettings;
            doc.MediaId = navigator.DocumentMedia.Id;
            doc.DeviceId = navigator.PrinterId;
            doc.MarkerTemplate.Content = navigator.DocumentTemplateContent;
            doc.DocumentSettings.CenterLine = documentSettings.CenterLine;
            doc.DocumentSettings.UnderLine = documentSettings.UnderLine;
            doc.DocumentSettings.FullCutSettings = (int)documentSettings.FullCutSettings;
            doc.DocumentSettings.HalfCutSettings = (int)documentSettings.HalfCutSettings;
            doc.DocumentSettings.MarkerOrientation = (int)documentSettings.MarkerOrientation;

            // The markers follow the navigator's order, numbered from 1.
            var markers = navigator.MarkerControllers.Select(controller => controller.ViewModel.Marker).ToList();
            doc.Markers.Clear();
            for (var i = 0; i < markers.Count; i++)
            {
                markers[i].OrderingNumber = i + 1;
                markers[i].MarkingDocument = doc;
                doc.Markers.Add(markers[i]);
            }

            return true;
        }

        public bool IsLongRunningSave(bool hasUnsavedChanges) => _projectDatabaseFacade.IsLongRunningSave(hasUnsavedChanges);

        public bool IsQuietSave() => _projectDatabaseFacade.IsQuietSave();

        public bool IsBackstageSaveAsRequired() => _projectDatabaseFacade.IsBackstageSaveAsRequired();

        private void ShowSaveAsDialog(string directory)
        {
            var notification = new SelectFileNotification
            {
                OpenSaveDialog = true,
                InitialDirectory = directory,
                Filter = Resources.RalsalorFile
            };
            _interactionViewModel.ShowFileDialog(notification, n => { });

            // A cancelled or closed dialog leaves Result null or false.
            if (notification.Result != true || string.IsNullOrEmpty(notification.FileName))
            {
                return;
            }

            if (SaveAsFile(notification.FileName))
            {
                _eventAggregator.GetEvent<ProjectSavedAsEvent>().Publish(true);
            }
        }

        private void AddLog(IMarkingDocument document, LogAction logAction)
        {
            document.Logs.Add(new MarkingDocumentLog
            {
                UserName = _environmentWrapper.UserName,
                MachineName = _environmentWrapper.MachineName,
                CreationDate = DateTime.Now,
                Description = logAction,
                Document = document
            });
        }
    }
}
