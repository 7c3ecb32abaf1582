/*
 * Defines what the license registration dialog binds to: trial or full license mode, online or
 * offline activation, the registration and contact fields, the serial and activation code, the
 * three commands, the policy and offline addresses, and the busy and error state.
 * RegisterLicenseDialogViewModel implements it and keeps the behaviour behind these members.
 */
using Microsoft.Practices.Prism.Commands;
using Ralsalor.Core.Services;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IRegisterLicenseDialogViewModel
    {
        bool TrialAllowed { get; set; }

        DelegateCommand ActivateRalsalorCommand { get; set; }

        DelegateCommand OpenTrialRegistrationCommand { get; set; }

        DelegateCommand OpenDataPrivacyPolicyCommand { get; set; }

        string DataPolicyAddress { get; }

        string ActivationCode { get; set; }

        string OfflineActivationAddress { get; }

        bool IsBusy { get; set; }

        bool TrialLicense { get; set; }

        bool FullLicense { get; set; }

        bool IsOnlineActivation { get; set; }

        bool IsOnlineActivationPossible { get; set; }

        bool IsOfflineActivation { get; set; }

        string Serial { get; set; }

        string CompanyName { get; set; }

        string Address { get; set; }

        string PostalCode { get; set; }

        string City { get; set; }

        string Country { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string Email { get; set; }

        string Phone { get; set; }

        bool Newsletter { get; set; }

        IRalsalorIdReader RalsalorIdReader { get; }

        string ErrorMessage { get; set; }
    }
}
