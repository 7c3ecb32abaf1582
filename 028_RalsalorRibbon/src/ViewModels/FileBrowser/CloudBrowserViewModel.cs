using Norbeza.Cloud.Utilities.Models;
using Norbeza.Cloud.Utilities.Services;
using Ralsalor.Business.Factories;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// ViewModel for cloud browser with storage info.
    /// </summary>
    public abstract class CloudBrowserViewModel<T> : FileListBrowserViewModel<T>, ICloudBrowserViewModel<T> where T : ICloudFileViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly ICloudAccountInfoService _cloudAccountInfoService;
        private bool _isForbidden;
        private bool _isConnectionError;
        private bool _isUserLogged;

        private readonly IAuthenticationViewModel _authentication;

        protected CloudBrowserViewModel(IAuthenticationService authenticationService, ICloudAccountInfoService cloudAccountInfoService, IAuthenticationViewModel authentication)
        {
            _authenticationService = authenticationService;
            _cloudAccountInfoService = cloudAccountInfoService;
            _authentication = authentication;
        }

        /// <summary>
        /// Gets a value indicating whether user is logged and this cloud isn't forbidden.
        /// </summary>
        public bool IsEnabled => IsUserLogged && !IsForbidden;

        /// <summary>
        /// Gets a value indicating whether this cloud is forbidden.
        /// </summary>
        public bool IsForbidden
        {
            get => _isForbidden;
            protected set
            {
                _isForbidden = value;
                RaisePropertyChanged(nameof(IsForbidden));
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is a connection error.
        /// </summary>
        public bool IsConnectionError
        {
            get => _isConnectionError;
            protected set
            {
                _isConnectionError = value;
                RaisePropertyChanged(nameof(IsConnectionError));
            }
        }

        /// <summary>
        /// Gets a value indicating whether user is logged.
        /// </summary>
        public bool IsUserLogged
        {
            get => _isUserLogged;
            protected set
            {
                _isUserLogged = value;
                RaisePropertyChanged(nameof(IsUserLogged));
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public IAuthenticationViewModel Authentication => _authentication;

        /// <summary>
        /// Clears the folder files and fetches storage data from web service.
        /// Returns information about the storage space.
        /// </summary>
        public async Task<CloudStorageInfo> ValidateWithStorageInfoAsync()
        {
            // The sign-in state is read again on each call, so a sign-out since the last check
            // disables the browser.
            IsUserLogged = _authenticationService.IsLogged;
            if (!IsUserLogged)
            {
                // Forbidden is cleared when signed out, so IsEnabled turns false only because of
                // the sign-in state.
                IsForbidden = false;
                return null;
            }

            // Nothing in this method sets IsBusy back to false; that is left to the caller or the
            // derived class.
            IsBusy = true;
            // Old files are cleared before the request so a list from an earlier account or state
            // is never shown during the wait.
            FilesCollection.Clear();

            // The stored cloud address is sent over HTTPS whatever scheme it was saved with.
            var savedCloudUri = _authenticationService.GetCloudAddress().ToHttps();
            var serviceResponse = await _cloudAccountInfoService.GetUsedStoragePercentageAsync(new Uri(savedCloudUri), UserAgentStaticFactory.UserAgent);
            // A failed response still has its Data read, so the service must return a Data object
            // even on failure.
            IsConnectionError = !serviceResponse.IsSuccess;
            IsForbidden = serviceResponse.Data.IsForbidden;

            return serviceResponse.Data;
        }
    }
}
