/*
 * Modal dialog view model for signing in. It exposes enabled, logged-in, busy and
 * country-gathering flags, user name, initials, email and country, the cancel, login and logout
 * commands, and change notification.
 */
using System.ComponentModel;
using Ralsalor.Core.Interaction;
using Prism.Commands;

namespace Ralsalor.Core
{
    public interface IAuthenticationViewModel : IModalDialogViewModel
    {
        bool IsEnabled { get; }
        bool IsLogged { get; set; }
        bool IsBusy { get; set; }
        bool IsCountryInfoGathering { get; set; }

        string FullName { get; set; }
        string Initials { get; }
        string Email { get; set; }
        string SelectedCountry { get; set; }

        DelegateCommand CancelCommand { get; }
        DelegateCommand LoginCommand { get; }
        DelegateCommand LogoutCommand { get; }
        
        event PropertyChangedEventHandler PropertyChanged;
    }
}
