using System.Collections.Generic;
using System.Linq;
using Norbeza.Cloud.Utilities.Models;
using Prism.Mvvm;
using Ralsalor.Cloud.Models;

namespace Ralsalor.Ribbon.ViewModels
{
    /// <summary>
    /// A company account in the share dialog, with the rights it holds on the file (the file's
    /// access list names accounts by id) and the rights chosen for it.
    /// </summary>
    public class NorbezaAccountViewModel : BindableBase, INorbezaAccountViewModel
    {
        private bool _isOwner;
        private FileAccessRights? _currentRights;
        private FileAccessRights? _selectedAccessRights;

        public NorbezaAccountViewModel(NorbezaAccount account, IEnumerable<UserAccess> permissions)
        {
            Id = account.Id;
            FullName = account.FullName;
            Email = account.Email;
            CurrentRights = permissions?.FirstOrDefault(e => e.UserName == account.Id)?.Rights;
            SelectedAccessRights = CurrentRights;
        }

        public string Id { get; }

        public bool IsOwner
        {
            get => _isOwner;
            set => SetProperty(ref _isOwner, value);
        }

        public string FullName { get; }

        public string Email { get; }

        public FileAccessRights? CurrentRights
        {
            get => _currentRights;
            set => SetProperty(ref _currentRights, value);
        }

        public FileAccessRights? SelectedAccessRights
        {
            get => _selectedAccessRights;
            set => SetProperty(ref _selectedAccessRights, value);
        }
    }
}
