/*
 * Modal registration dialog offering trial and full licenses through a list and a selected
 * license, with a busy flag and an activate command. Initialize receives an activation code and
 * the license holder's registration info.
 */
using System.Collections.Generic;
using Ralsalor.Core.Interaction;
using Ralsalor.Ribbon.License;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface IRegisterLicenseDialogViewModel : IModalDialogViewModel
    {
        bool IsBusy { get; set; }

        ITrialLicenseViewModel TrialLicense { get; }

        IFullLicenseViewModel FullLicense { get; }

        IList<ILicenseViewModel> Licenses { get; }

        ILicenseViewModel SelectedLicense { get; set; }

        DelegateCommand ActivateRalsalorCommand { get; }

        void Initialize(string activationCode, RegistrationInfo licenseHolder);
    }
}
