/*
 * Opens a cloud project under a server lock, keeps that lock alive with a ping every five seconds,
 * and releases it when the next ProjectOpenedEvent arrives. Reading takes the lock and downloads
 * the file, and only then subscribes to the event and starts the ping loop. The handler cancels
 * the loop, waits for it, deletes the lock and unsubscribes. Temp-file reads and saves and cloud
 * saves go through the file service with the current connection data, and a save to the same file
 * advances its VersionId, which later pings send.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Properties;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Cloud.Services;
using Ralsalor.Core.Interaction;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud
{
    public class CloudProjectManager : ICloudProjectManager
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ICloudPingService _cloudPingService;
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly ICloudFileService _cloudFileService;
        private readonly Business.Service.Connections.IConnectionDataStorage _connectionDataStorage;
        /// <summary>
        /// ReadProjectFromCloudAsync sets these three and OnSolutionOpened clears them; the handler
        /// takes a null ping task to mean no loop is running.
        /// </summary>
        private SubscriptionToken _subscriptionToken;
        private CancellationTokenSource _pingServerTokenSource;
        private Task _pingServerTask;

        public CloudProjectManager(IEventAggregator eventAggregator, ICloudPingService cloudPingService, ICloudFileService cloudFileService,
            Business.Service.Connections.IConnectionDataStorage connectionDataStorage, IInteractionViewModel interactionViewModel)
        {
            _eventAggregator = eventAggregator;
            _cloudPingService = cloudPingService;
            _cloudFileService = cloudFileService;
            _connectionDataStorage = connectionDataStorage;
            _interactionViewModel = interactionViewModel;
        }

        /// <summary>
        /// This is null when the stored connection is not a CloudConnectionData, so members that
        /// read FileId, FilePath or VersionId through it need a cloud connection in storage.
        /// </summary>
        public CloudConnectionData ConnectionData => _connectionDataStorage.ConnectionData as CloudConnectionData;

        public string LockId { get; set; }

        #region Read

        /// <summary>
        /// Each of the three failed checks shows a warning and returns an empty list rather than
        /// throwing. Only the success path subscribes to the event and starts pinging.
        /// </summary>
        public async Task<IList<IProject>> ReadProjectFromCloudAsync(CloudConnectionData connection)
        {
            var lockResponse = await _cloudPingService.CreateLock(connection.FileId, connection.VersionId);
            if (!lockResponse.Success)
            {
                _interactionViewModel.ShowWarningDialog(Resources.CloudServerResponseErrorTitle, lockResponse.Error);
                return new List<IProject>();
            }
            LockId = lockResponse.Data;
            if (LockId == null)
            {
                _interactionViewModel.ShowWarningDialog(Resources.CloudServerResponseErrorTitle, Resources.CloudErrorImproperLock);
                return new List<IProject>();
            }
            var project = await _cloudFileService.OpenCloudFileAsync(connection.FileId, connection.FilePath);
            if (project == null)
            {
                _interactionViewModel.ShowWarningDialog(Resources.CloudServerResponseErrorTitle, Resources.CloudErrorEmptyProject);
                return new List<IProject>();
            }

            _subscriptionToken = _eventAggregator.GetEvent<ProjectOpenedEvent>().Subscribe(OnSolutionOpened);
            _pingServerTokenSource = new CancellationTokenSource();
            _pingServerTask = PingServer(_pingServerTokenSource.Token);
            return new List<IProject> { project };
        }

        public async Task<IProject> ReadProjectFromTempAsync()
        {
            return await _cloudFileService.OpenTempFileAsync(ConnectionData.FilePath);
        }


        public async Task<bool> SaveProjectToTempAsync(IProject project)
        {
            return await _cloudFileService.SaveProjectToTempAsync(project, ConnectionData.FilePath);
        }

        private async Task PingServer(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                // A cancel during the delay makes Task.Delay throw TaskCanceledException, which
                // OnSolutionOpened catches as OperationCanceledException. The check below covers a
                // cancel that lands just after the delay ends.
                await Task.Delay(5000, cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                }
                // ConnectionData is read on every tick, so a VersionId updated by SaveToCloudAsync
                // is sent from the next ping on.
                await _cloudPingService.Ping(ConnectionData.FileId, ConnectionData.VersionId);
            }
        }

        public async Task ClearCloudLock(string lockId)
        {
            await _cloudPingService.DeleteLock(lockId);
        }

        #endregion Read

        #region Save

        public async Task<CloudFileVersionModel> SaveToCloudAsync(IProject project, IList<int> markingDocumentIds)
        {
            // Example: with FileId "a" and VersionId 3 stored, a result of FileId "a" and
            // VersionId 4 makes the stored VersionId 4. A result for another FileId leaves the
            // connection data as it was.
            var result = await SaveToCloudAsync(project, ConnectionData.FileName, ConnectionData.FileId, markingDocumentIds);
            if (result != null && result.FileId == ConnectionData.FileId)
            {
                ConnectionData.VersionId = result.VersionId;
            }
            return result;
        }

        public async Task<CloudFileVersionModel> SaveToCloudAsync(IProject project, string fileName, string existingFileId,
            IList<int> markingDocumentIds)
        {
            return await _cloudFileService.SaveCloudFileAsync(project, fileName, existingFileId, markingDocumentIds);
        }

        #endregion Save

        #region Delete

        public Task<bool> DeleteFileAsync(string id)
        {
            return _cloudFileService.DeleteCloudFileAsync(id);
        }

        #endregion Delete

        #region EventHandlers

        /// <summary>
        /// The connection data passed in is not used. With no lock or no ping task the handler does
        /// nothing.
        /// </summary>
        private async void OnSolutionOpened(IConnectionData connectionData)
        {
            if (string.IsNullOrEmpty(LockId) || _pingServerTask == null)
            {
                return;
            }
            var lockId = LockId;
            // Cleared before anything is awaited so a second event arriving meanwhile returns
            // early.
            LockId = null;
            try
            {
                _pingServerTokenSource.Cancel();
                await _pingServerTask;
            }
            catch (System.OperationCanceledException)
            {
                // do nothing
            }
            finally
            {
                // These are reset in finally so the null check at the top sees no running loop
                // afterwards.
                _pingServerTokenSource.Dispose();
                _pingServerTask = null;
                _pingServerTokenSource = null;
            }
            // The lock is deleted only after the ping loop has fully stopped, so no ping follows
            // the deletion. Unsubscribing comes last, which keeps the handler attached until the
            // release is done.
            await ClearCloudLock(lockId);
            _eventAggregator.GetEvent<ProjectOpenedEvent>().Unsubscribe(_subscriptionToken);
        }

        #endregion EventHandlers
    }
}
