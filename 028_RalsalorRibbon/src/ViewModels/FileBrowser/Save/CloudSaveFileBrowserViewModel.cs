/*
 * Backs the cloud entry of the save-as screen: the user types or picks a name, and the command
 * saves the current project to the cloud under that name. The opened document comes from the
 * navigator view model delivered by NavigatorViewModelCreatedEvent, so that event must have fired
 * before a save runs. A save first marks every marker controller as removed and updates the
 * document, then builds a local project through the manage-project service and uploads it. The
 * upload passes the Id of the listed cloud file with the same name, if there is one. On success it
 * publishes the opened and saved-as events; on failure it closes the backstage and shows an error.
 */
using Norbeza.Cloud.Utilities.Models;
using Norbeza.Cloud.Utilities.Services;
using Ralsalor.Business.Events;
using Ralsalor.Cloud;
using Ralsalor.Cloud.Services;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Services;
using Ralsalor.Core.Views;
using Prism.Commands;
using Prism.Events;
using System;
using System.Linq;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Save
{
    [CLSCompliant(false)]
    public class CloudSaveFileBrowserViewModel : CloudFileBrowserViewModel, ISaveFileBrowserViewModel
    {
        #region Fields

        private readonly ICloudProjectManager cloudProjectManager;
        private readonly ISaveDocumentService saveDocumentService;
        private readonly IManageProjectService manageProjectService;

        /// <summary>
        /// This suffix is stripped from names set through FileName, so "plan.gz" is shown as
        /// "plan".
        /// </summary>
        private const string FolderNameExtension = ".gz";

        private string fileName;

        private INavigatorViewModelCore currentNavigatorViewModel;

        #endregion Fields

        #region Properties

        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                // A null value, or one not ending in .gz, is stored as given. The command's
                // enabled state is then refreshed because it depends on this name.
                fileName = value != null && value.EndsWith(FolderNameExtension)
                    ? value.Substring(0, value.Length - FolderNameExtension.Length)
                    : value;

                RaisePropertyChanged(nameof(FileName));
                SaveAsCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Methods

        public CloudSaveFileBrowserViewModel(IEventAggregator eventAggregator, IAuthenticationService authenticationService,
            ICloudProjectManager cloudProjectManager, ICloudAccountInfoService cloudAccountInfoService, ISaveDocumentService saveDocumentService,
            IManageProjectService manageProjectService, IAuthenticationViewModel authenticationViewModel)
            : base(eventAggregator, authenticationService, cloudAccountInfoService, authenticationViewModel)
        {
            this.cloudProjectManager = cloudProjectManager;
            this.saveDocumentService = saveDocumentService;
            this.manageProjectService = manageProjectService;
            this.SaveAsCommand = new DelegateCommand(() => { ExecuteSaveAsCommand(); }, () => CanExecuteSaveAsCommand());

            // Only the most recently created navigator is kept, and a save uses whatever this
            // field holds when it runs.
            eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>().Subscribe(navigatorViewModel =>
            {
                this.currentNavigatorViewModel = navigatorViewModel;
            });
        }

        async void ExecuteSaveAsCommand()
        {
            IsBusy = true;
            // Null when no listed file has exactly this name, and the cloud manager then receives
            // null as selectedFile.
            var selectedFile = FilesCollection.FirstOrDefault(IsFileNameValid)?.Id;
            this.currentNavigatorViewModel.MarkerControllers.ForEach((MarkerController) => { MarkerController.WasRemoved(); });
            this.saveDocumentService.UpdateDocumentToCurrentState(this.currentNavigatorViewModel.OpenedDocument);
            var localProject = manageProjectService.SaveMarkerSet(currentNavigatorViewModel.OpenedDocument.Project, currentNavigatorViewModel.OpenedDocument);
            var ids = localProject.Documents.Select(document => document.Id).ToList();

            // The saved version is reported through FileId and VersionId. A null result or a null
            // FileId is treated as a failure.
            CloudFileVersionModel saveInfo = await cloudProjectManager.SaveToCloudAsync(localProject, this.FileName, selectedFile, ids);
            if (saveInfo?.FileId != null)
            {
                // Announces the saved version as the open project and asks for cached documents to
                // be updated.
                var connectionData = new Cloud.Models.Connection.CloudConnectionData(saveInfo.FileId, saveInfo.VersionId, FileName, 0, updateCacheDocuments: true);
                EventAggregator.GetEvent<ProjectOpenedEvent>().Publish(connectionData);
                EventAggregator.GetEvent<ProjectSavedAsEvent>().Publish(true);
            }
            else
            {
                EventAggregator.GetEvent<CloseBackstageEvent>().Publish(true);
                saveDocumentService.ShowSaveError();
            }
            IsBusy = false;
        }

        bool CanExecuteSaveAsCommand()
        {
            return !string.IsNullOrEmpty(this.FileName);
        }

        bool IsFileNameValid(ICloudFileViewModel cloudFileViewModel)
        {
            // The comparison is ordinal and case-sensitive, so "Plan" does not match "plan".
            return cloudFileViewModel.FileName.Equals(this.FileName);
        }

        #endregion

        #region Protected methods

        protected internal override ICloudFileViewModel CreateCloudFile(FileMetadata metadata)
        {
            // The callback given to each listed file copies its metadata name into FileName, where
            // the setter removes a .gz suffix.
            void ChangeFileName() => FileName = metadata.FileName;
            return new CloudFileViewModel(metadata, ChangeFileName);
        }

        #endregion

        public override string Name => "CloudNode";

        public DelegateCommand SaveAsCommand { get; }
    }
}
