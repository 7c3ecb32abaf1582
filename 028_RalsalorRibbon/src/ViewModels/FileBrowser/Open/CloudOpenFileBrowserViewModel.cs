/*
 * Lists cloud-stored project files and gives each one open, share and delete actions.
 * CreateCloudFile builds a CloudFileViewModel for each file's metadata and binds three callbacks
 * that capture that metadata. Opening publishes a ProjectOpenedEvent carrying connection data
 * through the event aggregator. Deleting asks for confirmation first, then deletes through the
 * cloud project manager and reloads the list. Sharing hands the file to the share service and
 * reloads the list only if its dialog is confirmed.
 */
using System;
using System.Windows;
using Norbeza.Cloud.Utilities.Models;
using Norbeza.Cloud.Utilities.Services;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Cloud;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Cloud.Services;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Ribbon.Properties;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Open
{
    [CLSCompliant(false)]
    public class CloudOpenFileBrowserViewModel : CloudFileBrowserViewModel, IOpenFileBrowserViewModel
    {
        private readonly ICloudProjectManager _cloudProjectManager;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IShareCloudFileService _shareCloudFileService;

        public override string Name => Resources.FileBrowserOpenFile;

        public CloudOpenFileBrowserViewModel(IAuthenticationService authenticationService, ICloudProjectManager cloudProjectManager,
            ICloudAccountInfoService cloudAccountInfoService, IInteractionViewModel interactionViewModel,
            IAuthenticationViewModel authenticationViewModel, IShareCloudFileService shareCloudFileService)
            : base(interactionViewModel.EventAggregator, authenticationService, cloudAccountInfoService, authenticationViewModel)
        {
            _cloudProjectManager = cloudProjectManager;
            _interactionViewModel = interactionViewModel;
            _shareCloudFileService = shareCloudFileService;
        }

        protected internal override ICloudFileViewModel CreateCloudFile(FileMetadata metadata)
        {
            // Each lambda captures this item's metadata, so an action invoked later acts on that
            // file alone.
            return new CloudFileViewModel(metadata, () => ExecuteOpenFile(metadata), () => ExecuteShareFile(metadata), () => ExecuteDeleteFile(metadata));
        }

        private void ExecuteDeleteFile(FileMetadataBase file)
        {
            var notification = new CancelableConfirmation
            {
                Buttons = MessageBoxButton.OKCancel,
                Content = Resources.CloudFileDeleteDialogContent,
                Icon = MessageBoxImage.Question,
                Title = Resources.CloudFileDeleteDialogTitle
            };

            // The delete runs inside the dialog callback, so nothing is removed until the user
            // answers. The id is read from the file now and passed along.
            _interactionViewModel.ShowConfirmationDialog(notification, e => DeleteFileAsync(e, file.Id));
        }

        /// <summary>
        /// Declared async void so it matches the callback signature, which means the dialog gets no
        /// task to await.
        /// </summary>
        private async void DeleteFileAsync(Confirmation e, string id)
        {
            if (e.Confirmed)
            {
                await _cloudProjectManager.DeleteFileAsync(id);
                // The refresh waits until the delete has finished, so the reloaded list no longer
                // contains the file.
                await this.RefreshAsync();
            }
        }

        private void ExecuteOpenFile(FileMetadataBase file)
        {
            // Id, version, name and access level are copied from the metadata, so subscribers to
            // ProjectOpenedEvent receive this exact file version.
            var data = new CloudConnectionData(file.Id, file.VersionId, file.FileName, file.Access, true);

            EventAggregator.GetEvent<ProjectOpenedEvent>().Publish(data);
        }

        private async void ExecuteShareFile(FileMetadataBase file)
        {
            await _shareCloudFileService.Share(file.Id, file.FileName, OnOpenSharedFileLinkDialog);
        }

        private async void OnOpenSharedFileLinkDialog(OpenModalDialogNotification args)
        {
            // Only a confirmed share dialog triggers a reload. A cancelled one leaves the list as
            // it is.
            if (args.Confirmed)
            {
                await this.RefreshAsync();
            }
        }
    }
}
