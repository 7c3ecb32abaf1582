/*
 * Backs a modal dialog for sharing a cloud file with other users of the company. Initialize loads
 * the users and the file's permissions, then sorts each user into one of two lists: available to
 * add, or already shared. Picking an account in SelectedAccount moves it into a pending list, and
 * ShareCommand sends every pending account to the cloud service, then closes the dialog through
 * the event aggregator. In manage mode (IsManaging), the rights of already-shared accounts can be
 * changed or revoked, one server call per action. Local lists change only after the service
 * reports success.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Norbeza.Cloud.Utilities.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Authorization;
using Ralsalor.Business.Factories;
using Ralsalor.Cloud.Models;
using Ralsalor.Cloud.Services;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Wrappers;
using Telerik.Windows.Controls;

namespace Ralsalor.Ribbon.ViewModels
{
    public class ShareFileModalViewModel : BindableBase, IShareFileModalViewModel
    {
        private readonly ICloudAccountInfoService _cloudAccountInfoService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ICloudFileService _cloudFileService;
        private bool _isBusy;
        private string _fileId;
        private INorbezaAccountViewModel _selectedAccount;
        private readonly IEventAggregator _eventAggregator;
        private readonly string _currentUserId;
        private bool _isManaging;
        /// <summary>
        /// One rights value applied to every pending account when ShareCommand runs.
        /// </summary>
        private FileAccessRights _selectedRights;
        private string _fileName;
        private readonly ICollection<FileAccessRights> _accessRights;
        private readonly Guid _id;

        public ICollection<FileAccessRights> AccessRights => _accessRights;

        public FileAccessRights SelectedRights
        {
            get => _selectedRights;
            set => SetProperty(ref _selectedRights, value);
        }

        public Guid Id => _id;

        public ShareFileModalViewModel(ICloudAccountInfoService cloudAccountInfoService, 
            IAuthenticationService authenticationService, 
            ICloudFileService cloudFileService,
            IEventAggregator eventAggregator,
            IDefaultSettingsWrapper defaultSettingsWrapper)
        {
            // A fresh identity per dialog instance, sent in the close event so the matching dialog
            // is closed.
            _id = Guid.NewGuid();
            _cloudAccountInfoService = cloudAccountInfoService;
            _authenticationService = authenticationService;
            _cloudFileService = cloudFileService;
            _eventAggregator = eventAggregator;
            // Read once at construction. It keeps the current user out of the account lists and
            // blocks commands on that account.
            _currentUserId = defaultSettingsWrapper.UserId;
            // The only two rights offered to the user for new shares.
            _accessRights = new List<FileAccessRights>
            {
                FileAccessRights.Read,
                FileAccessRights.Write
            };
            AvailableAccounts = new ObservableCollection<INorbezaAccountViewModel>();
            AccountsToShareWith = new ObservableCollection<INorbezaAccountViewModel>();
            SharedAccounts = new ObservableCollection<INorbezaAccountViewModel>();
            // Both per-account commands share one guard: they are disabled for owners and for the
            // current user.
            ChangeUserAccessRightsCommand = new DelegateCommand<INorbezaAccountViewModel>(ChangeAccessRightAsync, CanSetSelectedUserRights);
            RemoveUserCommand = new DelegateCommand<INorbezaAccountViewModel>(RemoveSharedUserAsync, CanSetSelectedUserRights);
            RemoveTemporaryUserCommand = new DelegateCommand<INorbezaAccountViewModel>(RemoveUserFromCollection);
            ShareCommand = new DelegateCommand(ShareWithSelectedUsersAsync);
            ManageCommand = new DelegateCommand(ManageSharedUsers, CanManageAccess);
            SharedAccounts.CollectionChanged += (sender, args) => ManageCommand.RaiseCanExecuteChanged();
            BackCommand = new DelegateCommand(Rollback);
        }

        private void Rollback()
        {
            IsManaging = false;
        }
        
        private async void ChangeAccessRightAsync(INorbezaAccountViewModel norbezaAccountViewModel)
        {
            // A null selection falls back to Read. Example: SelectedAccessRights is null and
            // CurrentRights is Read. They differ, so Read is shared again, and on success
            // CurrentRights stays Read.
            var rightsToShare = norbezaAccountViewModel.SelectedAccessRights ?? FileAccessRights.Read;

            if (norbezaAccountViewModel.CurrentRights != norbezaAccountViewModel.SelectedAccessRights)
            {
                var successOfChanging = await _cloudFileService.ShareCloudFileAsync(_fileId, norbezaAccountViewModel.Id, rightsToShare);

                if (successOfChanging)
                {
                    norbezaAccountViewModel.CurrentRights = rightsToShare;
                }
                else
                {
                    // On failure, the selection is reset to the last confirmed rights, so the UI
                    // matches the server.
                    norbezaAccountViewModel.SelectedAccessRights = norbezaAccountViewModel.CurrentRights;
                }
            }
        }

        /// <summary>
        /// Only evaluated when RaiseCanExecuteChanged is raised, which happens whenever
        /// SharedAccounts changes.
        /// </summary>
        private bool CanManageAccess()
        {
            return SharedAccounts.Count > 0;
        }

        private void ManageSharedUsers()
        {
            IsManaging = true;
        }
        
        private bool CanSetSelectedUserRights(INorbezaAccountViewModel norbezaAccountViewModel)
        {
            // True only when the account is not the owner and is not the signed-in user.
            return !norbezaAccountViewModel.IsOwner && !(norbezaAccountViewModel.Id == _currentUserId);
        }
        
        /// <summary>
        /// Undoes a pending selection locally, with no server call, returning the account to the
        /// pick list.
        /// </summary>
        private void RemoveUserFromCollection(INorbezaAccountViewModel norbezaAccountViewModel)
        {
            AccountsToShareWith.Remove(norbezaAccountViewModel);
            AvailableAccounts.Add(norbezaAccountViewModel);
        }

        /// <summary>
        /// Set to true by ManageCommand and back to false by BackCommand.
        /// </summary>
        public bool IsManaging
        {
            get => _isManaging;
            set => SetProperty(ref _isManaging, value);
        }

        private async void RemoveSharedUserAsync(INorbezaAccountViewModel norbezaAccountViewModel)
        {
            // If the service reports failure, the account stays in SharedAccounts with its rights
            // unchanged.
            var successOfRemoving = await _cloudFileService.UnshareCloudFileAsync(_fileId, norbezaAccountViewModel.Id);
            if (successOfRemoving)
            {
                // Clearing the rights marks the account as unshared. This matches the HasValue
                // split that Initialize uses.
                norbezaAccountViewModel.CurrentRights = null;
                SharedAccounts.Remove(norbezaAccountViewModel);
                AvailableAccounts.Add(norbezaAccountViewModel);
            }
        }

        /// <summary>
        /// Shares one account at a time in list order with the single rights choice in
        /// SelectedRights, then closes the dialog with a true result only if every call succeeded.
        /// </summary>
        private async void ShareWithSelectedUsersAsync()
        {
            var allShared = true;
            foreach (var account in AccountsToShareWith)
            {
                // Each call is awaited before the next one starts, and a failure does not stop the
                // loop. Example: with three accounts where the second fails, the third is still
                // shared and the result is false. With no pending accounts, no calls are made and
                // the dialog closes with true.
                allShared &= await _cloudFileService.ShareCloudFileAsync(_fileId, account.Id, SelectedRights);
            }
            _eventAggregator.GetEvent<CloseModalDialogEvent>().Publish(new ModalDialogInfo(Id, allShared));
        }
        
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public string FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }
        
        public INorbezaAccountViewModel SelectedAccount
        {
            get => _selectedAccount;
            set => SetProperty(ref _selectedAccount, value, () =>
            {
                OnSelectedAccountChanged();
            });
        }

        public ObservableCollection<INorbezaAccountViewModel> AvailableAccounts { get; }
        
        public ObservableCollection<INorbezaAccountViewModel> SharedAccounts { get; }

        public ObservableCollection<INorbezaAccountViewModel> AccountsToShareWith { get; }

        public async Task Initialize(string fileId, string fileName)
        {
            IsBusy = true;
            _fileId = fileId;
            FileName = fileName;
            // Company users are requested from the cloud address converted by ToHttps, and the
            // file permissions come from a second call.
            var operationResult = await _cloudAccountInfoService.GetCompanyUsersAsync(new Uri(_authenticationService.GetCloudAddress().ToHttps()), UserAgentStaticFactory.UserAgent);
            var permissions = await _cloudFileService.GetFileAccessAsync(_fileId);
            // The lists are cleared only after both fetches finish, so a repeat call replaces the
            // earlier contents.
            AvailableAccounts.Clear();
            SharedAccounts.Clear();
            AccountsToShareWith.Clear();
            // Each user except the current one is wrapped with the file's permissions. An account
            // that gets a CurrentRights value counts as already shared.
            var accounts = operationResult.Data
                .Where(e => !_currentUserId.Equals(e.Id))
                .Select(e => new NorbezaAccountViewModel(e, permissions)).ToList();
            AvailableAccounts.AddRange(accounts.Where(e => !e.CurrentRights.HasValue));
            SharedAccounts.AddRange(accounts.Where(e => e.CurrentRights.HasValue));
            IsBusy = false;
        }

        public DelegateCommand<INorbezaAccountViewModel> RemoveTemporaryUserCommand { get; }
        
        public DelegateCommand<INorbezaAccountViewModel> RemoveUserCommand { get; }
        
        public DelegateCommand<INorbezaAccountViewModel> ChangeUserAccessRightsCommand { get; }
        
        public DelegateCommand ShareCommand { get; }
        
        public DelegateCommand BackCommand { get; }
        
        public DelegateCommand ManageCommand { get; }

        
        private void OnSelectedAccountChanged()
        {
            // The guard is needed because clearing SelectedAccount below calls back into this
            // method with null.
            if (_selectedAccount == null)
            {
                return;
            }

            // Pending accounts show Read. The rights actually sent come from SelectedRights.
            SelectedAccount.CurrentRights = FileAccessRights.Read;
            AccountsToShareWith.Add(_selectedAccount);
            AvailableAccounts.Remove(SelectedAccount);
            // The reset lets the same picker select another account. The re-entrant call stops at
            // the null check.
            SelectedAccount = null;
        }
    }
}
