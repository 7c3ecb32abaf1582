/*
 * Account entry for file sharing: id, owner flag, full name, email, and the current and selected
 * FileAccessRights. Both rights values are nullable.
 */
using Ralsalor.Cloud.Models;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface INorbezaAccountViewModel
    {
        string Id { get; }
        bool IsOwner { get; set; }
        string FullName { get; }
        string Email { get; }
        FileAccessRights? CurrentRights { get; set; }
        FileAccessRights? SelectedAccessRights { get; set; }
    }
}
