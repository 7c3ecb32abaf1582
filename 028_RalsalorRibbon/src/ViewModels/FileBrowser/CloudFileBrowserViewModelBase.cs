/*
 * Concrete base for the cloud file browser: on refresh it validates the session, fills the storage
 * usage properties and loads the user's owned projects into FilesCollection through the abstract
 * CreateCloudFile. The constructor subscribes to AuthenticationEvent on the event aggregator and
 * refreshes only while IsActive. RefreshAsync relies on ValidateWithStorageInfoAsync having
 * cleared the collection and set IsBusy, and it stops early when IsEnabled is false. The total
 * storage size is exposed in megabytes, while the used size is scaled to B, KB or MB for display.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Norbeza.Cloud.Utilities.Services;
using Norbeza.Cloud.Utilities.Models;
using Ralsalor.Core.Events;
using Ralsalor.Business.Factories;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    [System.CLSCompliant(false)]
    public abstract class CloudFileBrowserViewModelBase : CloudBrowserViewModelBase<ICloudFileViewModel>, ICloudStorageViewModel
    {
        #region Dependencies
        private readonly IAuthenticationService _authenticationService;
        private readonly ICloudAccountInfoService _cloudAccountInfoService;
        protected readonly IEventAggregator EventAggregator;
        #endregion

        #region Variables
        private double _usedStoragePercentage;
        private double _storageSizeInMegabytes;
        private double _usedStorageSize;
        private string _usedStorageUnit;
        /// <summary>
        /// Equal to 1024 * 1024. It is the threshold for the MB unit and the divisor for both
        /// megabyte conversions.
        /// </summary>
        private const long BytesInMegabyte = 1048576L;
        #endregion

        /// <summary>
        /// Maps each metadata item returned by GetOwnedProjectsAsync to a file item. RefreshAsync
        /// calls it once per item.
        /// </summary>
        protected internal abstract ICloudFileViewModel CreateCloudFile(FileMetadata metadata);

        #region Constructor
        protected CloudFileBrowserViewModelBase(IEventAggregator eventAggregator, IAuthenticationService authenticationService, ICloudAccountInfoService cloudAccountInfoService, IAuthenticationViewModel authenticationViewModel) : base(authenticationService, cloudAccountInfoService, authenticationViewModel)
        {
            _authenticationService = authenticationService;
            _cloudAccountInfoService = cloudAccountInfoService;
            EventAggregator = eventAggregator;
            // The handler is an async lambda, so the publisher does not wait for the refresh to
            // finish. Browsers that are not active ignore the event.
            EventAggregator.GetEvent<AuthenticationEvent>().Subscribe(async _ =>
            {
                if (!IsActive) return;
                await RefreshAsync();
            });
        }
        #endregion

        #region Properties

        public override bool IsSelectable => true;

        public double UsedStoragePercentage
        {
            get => _usedStoragePercentage;
            set { _usedStoragePercentage = value; RaisePropertyChanged(nameof(UsedStoragePercentage)); }
        }
        
        public double StorageSizeInMegabytes
        {
            get => _storageSizeInMegabytes;
            set { _storageSizeInMegabytes = value; RaisePropertyChanged(nameof(StorageSizeInMegabytes)); }
        }

        public double UsedStorageSize
        {
            get => _usedStorageSize;
            set { _usedStorageSize = value; RaisePropertyChanged(nameof(UsedStorageSize)); }
        }

        public string UsedStorageUnit
        {
            get => _usedStorageUnit;
            set { _usedStorageUnit = value; RaisePropertyChanged(nameof(UsedStorageUnit)); }
        }
        #endregion

        #region FileBrowserViewModelBase members

        public override async Task RefreshAsync()
        {
            CloudStorageInfo cloudStorageInfo = await ValidateWithStorageInfoAsync();

            // When logged out or forbidden, the storage figures keep their previous values and no
            // projects are requested.
            if (!IsEnabled)
            {
                return;
            }
            StorageSizeInMegabytes = cloudStorageInfo.StorageSize / BytesInMegabyte;
            CalculateStorageSize(cloudStorageInfo.UsedStorageSize);
            // A zero total gives 0 rather than dividing by zero. For example, 25 used of 200 gives
            // 25/200*100 = 12.5.
            UsedStoragePercentage = cloudStorageInfo.StorageSize == 0 ? 0 : Math.Round((((double)cloudStorageInfo.UsedStorageSize) / (double)cloudStorageInfo.StorageSize) * 100, 2);

            var url = _authenticationService.GetCloudAddress().ToHttps();
            var result = await _cloudAccountInfoService.GetOwnedProjectsAsync(new Uri(url), UserAgentStaticFactory.UserAgent);
            // The OR keeps an error from the storage call set even if this call succeeds.
            IsConnectionError |= !result.IsSuccess;
            // All items are added in one AddRange. Because validation cleared the collection
            // first, a refresh replaces the list rather than extending it.
            FilesCollection.AddRange(result.Data.Select(CreateCloudFile).ToList());

            // IsBusy is cleared only on this path, after the projects have loaded.
            IsBusy = false;
        }

        /// <summary>
        /// Picks the largest unit the value reaches and rounds to two decimals. For example,
        /// 3145728 gives 3 MB, 1536 gives 1.5 KB, and 500 stays 500 B.
        /// </summary>
        private void CalculateStorageSize(long storageSize)
        {
            if (storageSize >= BytesInMegabyte)
            {
                UsedStorageSize = Math.Round((double)storageSize / BytesInMegabyte, 2);
                UsedStorageUnit = "MB";
            }
            else if (storageSize >= 1024L)
            {
                UsedStorageSize = Math.Round((double)storageSize / 1024.0, 2);
                UsedStorageUnit = "KB";
            }
            else
            {
                UsedStorageSize = (double)storageSize;
                UsedStorageUnit = "B";
            }
        }
        #endregion

        public override string Name => "CLOUD";
    }
}
