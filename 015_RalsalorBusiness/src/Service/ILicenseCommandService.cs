/*
 * Exposes commands for two cases: having no license, and having no license for saving to a
 * printer.
 */
using Prism.Commands;

namespace Ralsalor.Business.Service
{
    public interface ILicenseCommandService
    {
        DelegateCommand NoLicenseCommand { get; }
        DelegateCommand NoLicenseForSaveToPrinterCommand { get; }
    }
}
