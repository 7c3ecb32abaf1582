/*
 * Base for cloud-backed file browser view models: it tracks whether the user is logged in, whether
 * access is forbidden and whether a connection error happened, and it holds the observable
 * collection of file items that subclasses fill. ValidateWithStorageInfoAsync reads the login
 * state from the authentication service. When the user is logged in, it marks the view model busy,
 * clears the collection and asks the account service for storage info at the cloud address
 * converted with ToHttps, then sets the error and forbidden flags from the result. IsEnabled is
 * derived from IsUserLogged and IsForbidden, so callers check it after validation to decide
 * whether to go on loading.
 */
using System;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Ralsalor.Business.Factories;
using Ralsalor.Core.Events;
using Norbeza.Cloud.Utilities.Services;

namespace Ralsalor.Ribbon.ViewModels.FileBrowser
{
    /// <summary>
    /// Items in FilesCollection must implement ICloudFileViewModelBase, and each derived class
    /// decides IsSelectable.
    /// </summary>
    public abstract class CloudBrowserViewModelBase<T> : FileBrowserViewModelBase, ICloudBrowserViewModel<T> where T : ICloudFileViewModelBase
    {
        #region  Dependencies

        private readonly IAuthenticationService _authenticationService;
        private readonly ICloudAccountInfoService _cloudAccountInfoService;

        #endregion

        #region  Variables

        private bool _isForbidden;
        private bool _isConnectionError;
        private bool _isUserLogged;
        private readonly IAuthenticationViewModel _authentication;
        private readonly RapidRangeObservableCollection<T> _filesCollection;

        #endregion

        public abstract bool IsSelectable { get; }

        #region  Constructor

        protected CloudBrowserViewModelBase(IAuthenticationService authenticationService, ICloudAccountInfoService cloudAccountInfoService, IAuthenticationViewModel authentication)
        {
            _authenticationService = authenticationService;
            _cloudAccountInfoService = cloudAccountInfoService;
            _authentication = authentication;
            _filesCollection = new RapidRangeObservableCollection<T>();
        }

        #endregion

        #region  Properties

        /// <summary>
        /// Computed with no backing field, so the IsForbidden and IsUserLogged setters raise its
        /// notification. IsConnectionError has no effect on it.
        /// </summary>
        public bool IsEnabled => IsUserLogged && !IsForbidden;

        public bool IsForbidden
        {
            get => _isForbidden;
            protected set
            {
                _isForbidden = value;
                RaisePropertyChanged(nameof(IsForbidden));
                // IsEnabled depends on this value, so bindings to it must be told to re-read it as
                // well.
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsConnectionError
        {
            get => _isConnectionError;
            protected set
            {
                _isConnectionError = value;
                RaisePropertyChanged(nameof(IsConnectionError));
            }
        }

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

        public async Task<Norbeza.Cloud.Utilities.Models.CloudStorageInfo> ValidateWithStorageInfoAsync()
        {
            IsUserLogged = _authenticationService.IsLogged;

            // When logged out, IsForbidden is reset to false and null is returned without touching
            // IsBusy or FilesCollection.
            if (!IsUserLogged)
            {
                IsForbidden = false;
                return null;
            }

            // IsBusy is set here but not cleared in this method, and the collection is emptied
            // before any new items are loaded.
            IsBusy = true;
            FilesCollection.Clear();
            var url = _authenticationService.GetCloudAddress().ToHttps();
            var cloudStorageInfo = await _cloudAccountInfoService.GetUsedStoragePercentageAsync(new Uri(url), UserAgentStaticFactory.UserAgent);
            IsConnectionError = !cloudStorageInfo.IsSuccess;
            // The forbidden flag is read from the returned data whether or not IsSuccess was true.
            IsForbidden = cloudStorageInfo.Data.IsForbidden;
            return cloudStorageInfo.Data;
        }

        public RapidRangeObservableCollection<T> FilesCollection => _filesCollection;
        #endregion
    }
}
