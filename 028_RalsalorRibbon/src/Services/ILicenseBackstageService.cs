/*
 * Exposes license state to the backstage: short and long activation codes, an optional expiry date
 * and days left. It also declares three actions, two of which take registration info.
 */
using System;
using Ralsalor.Ribbon.License;

namespace Ralsalor.Ribbon.Services
{
    public interface ILicenseBackstageService
    {
        string ActivationCodeShort { get; }
        string ActivationCodeLong { get; }
        DateTime? ExpiryDate { get; }
        int DaysLeft { get; }
        void ShowActivationMessage(RegistrationInfo registrationInfo);
        void OpenActivationDialog(RegistrationInfo registrationInfo);
        void ShowLicenseRestartConfirmation();
    }
}
