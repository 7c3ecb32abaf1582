/*
 * Holds an activation code and a command to load a license from a file.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface ILicenseFileLoader
    {
        string ActivationCode { get; set; }
        DelegateCommand LoadLicenseFromFileCommand { get; }
    }
}
