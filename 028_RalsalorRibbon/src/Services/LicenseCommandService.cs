using Prism.Commands;
using Ralsalor.Business.Service;

namespace Ralsalor.Ribbon.Services
{
    /// <summary>
    /// Commands that stand in for licensed features while the program runs without a licence:
    /// each shows the licence message, which leads on to the activation dialog.
    /// </summary>
    public class LicenseCommandService : ILicenseCommandService
    {
        public LicenseCommandService(ILicenseBackstageService licenseBackstageService)
        {
            NoLicenseCommand = new DelegateCommand(() => licenseBackstageService.ShowActivationMessage(null));
            NoLicenseForSaveToPrinterCommand = new DelegateCommand(() => licenseBackstageService.ShowActivationMessage(null));
        }

        public DelegateCommand NoLicenseCommand { get; }

        public DelegateCommand NoLicenseForSaveToPrinterCommand { get; }
    }
}
