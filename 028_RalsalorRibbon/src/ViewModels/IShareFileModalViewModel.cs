/*
 * Modal dialog model for sharing a file with accounts. Initialize is asynchronous and takes a file
 * id and file name. Accounts sit in three observable lists: available, to share with, and shared.
 * Rights are offered through AccessRights, with one SelectedRights value. Commands remove
 * temporary or existing users, change a user's rights, share, manage and go back, and IsManaging
 * is a settable flag. A selected account and a busy flag are also exposed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Ralsalor.Cloud.Models;
using Ralsalor.Core.Interaction;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IShareFileModalViewModel : IModalDialogViewModel
    {
        bool IsBusy { get; set; }
        string FileName { get; set; }
        INorbezaAccountViewModel SelectedAccount { get; set; }
        ObservableCollection<INorbezaAccountViewModel> AvailableAccounts { get; }
        ObservableCollection<INorbezaAccountViewModel> AccountsToShareWith { get; }
        ObservableCollection<INorbezaAccountViewModel> SharedAccounts { get; }

        Task Initialize(string fileId, string fileName);

        ICollection<FileAccessRights> AccessRights { get; }
        FileAccessRights SelectedRights { get; set; }


        DelegateCommand<INorbezaAccountViewModel> RemoveTemporaryUserCommand { get; }
        DelegateCommand<INorbezaAccountViewModel> RemoveUserCommand { get; }
        DelegateCommand<INorbezaAccountViewModel> ChangeUserAccessRightsCommand { get; }
        DelegateCommand ShareCommand { get; }
        DelegateCommand ManageCommand { get; }
        DelegateCommand BackCommand { get; }
        bool IsManaging { get; set; }
    }
}
