/*
 * License page of the backstage. It shows the registration info, the Ralsalor ID, the activation
 * code, the expiry date, days left and an expiry percentage. It has commands to register, get a
 * code and copy the code or ID to the clipboard, and a QR-code visibility flag.
 */
using System;
using Ralsalor.Core.ViewModels;
using Prism.Commands;
using Ralsalor.Ribbon.License;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface ILicenseBackstageViewModel : IRibbonBackstageItemViewModel
    {
        bool AuthorizationEnabled { get; }

        int CurrentLicenseExpiryPercentage { get; set; }
        int DaysLeft { get; set; }

        string ActivationCode { get; set; }
        string RalsalorId { get; }

        RegistrationInfo LicenseHolder { get; set; }
        DateTime? ExpiryDate { get; set; }

        DelegateCommand RegisterLicenseCommand { get; }
        DelegateCommand GetActivationCodeCommand { get; }

        DelegateCommand CopyActivationCodeToClipboardCommand { get; }

        DelegateCommand CopyRalsalorIdToClipboardCommand { get; }

        bool IsQrCodeVisible { get; set; }
    }
}
