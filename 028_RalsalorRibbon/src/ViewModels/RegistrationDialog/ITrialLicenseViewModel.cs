/*
 * Trial license option with license file loading and a command to open trial registration.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface ITrialLicenseViewModel : ILicenseFileLoader, ILicenseViewModel
    {
        DelegateCommand OpenTrialRegistrationCommand { get; }
    }
}
