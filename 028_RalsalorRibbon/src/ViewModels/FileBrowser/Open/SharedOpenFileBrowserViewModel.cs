/*
 * Lists the files other users share with the signed-in account, and opens one by publishing a
 * ProjectOpenedEvent. RefreshAsync first runs the base storage validation, then, if IsEnabled,
 * fetches the shared projects from the cloud address over HTTPS. It wraps each one in a
 * SharedFileViewModel and appends it to FilesCollection, which is shown sorted by file name. An
 * AuthenticationEvent subscription reruns the refresh while this tab is active.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Services;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Extensions;
using Ralsalor.Business.Factories;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Ribbon.Properties;


namespace Ralsalor.Ribbon.ViewModels.FileBrowser.Open
{
    [CLSCompliant( false )]
    public class SharedOpenFileBrowserViewModel : CloudBrowserViewModel<ISharedFileViewModel>, ISharedFileBrowserViewModel
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly ICloudAccountInfoService _cloudAccountInfoService;
        private readonly IEventAggregator _eventAggregator;

        public override bool IsSelectable => true;

        public SharedOpenFileBrowserViewModel(
            IEventAggregator eventAggregator,
            IAuthenticationService authenticationService,
            ICloudAccountInfoService cloudAccountInfoService,
            IAuthenticationViewModel authenticationViewModel
        ) : base( authenticationService, cloudAccountInfoService, authenticationViewModel )
        {
            _authenticationService = authenticationService;
            _cloudAccountInfoService = cloudAccountInfoService;
            _eventAggregator = eventAggregator;
            // Subscribed in the constructor, so a sign-in or sign-out can trigger a refresh.
            _eventAggregator.GetEvent<AuthenticationEvent>().Subscribe( OnUserAuthenticaitonChanged );
            FilesCollectionView.SortDescriptions.Add( new SortDescription( nameof(ISharedFileViewModel.FileName),
                ListSortDirection.Ascending ) );
        }

        public override async Task RefreshAsync()
        {
            await ValidateWithStorageInfoAsync();
            if( IsEnabled )
            {
                var result = await _cloudAccountInfoService.GetSharedProjectsAsync(
                    new System.Uri( _authenticationService.GetCloudAddress().ToHttps() ),
                    UserAgentStaticFactory.UserAgent );
                // The |= only ever sets the flag. Once any fetch fails, IsConnectionError stays
                // true even after a later success, because this line never clears it.
                IsConnectionError |= !result.IsSuccess;

                FilesCollection.AddRange( result.Data.Select( CreateCloudFile ).ToList() );
                IsBusy = false;
            }
        }

        protected ISharedFileViewModel CreateCloudFile( Norbeza.Cloud.Utilities.Models.SharedFileMetadata metadata )
        {
            // Each open command captures its own metadata, so running it opens exactly that file.
            return new SharedFileViewModel( metadata, () => OpenSharedFile( metadata ) );
        }

        private void OpenSharedFile( Norbeza.Cloud.Utilities.Models.FileMetadataBase metadata )
        {
            // Builds the connection data from the id, version id, file name and access, which are
            // the details that ProjectOpenedEvent subscribers receive.
            var connectionData = new CloudConnectionData(
                metadata.Id,
                metadata.VersionId,
                metadata.FileName,
                metadata.Access );

            _eventAggregator.GetEvent<ProjectOpenedEvent>().Publish( connectionData );
        }

        /// <summary>
        /// Refreshes only while this browser is the active one; the status argument is ignored.
        /// </summary>
        private async void OnUserAuthenticaitonChanged( bool status )
        {
            if( IsActive )
                await RefreshAsync();
        }

        public override string Name => Resources.FileBrowserSharedCloudFiles;
    }
}
