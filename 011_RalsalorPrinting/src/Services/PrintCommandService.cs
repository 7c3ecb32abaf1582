using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.Events;

namespace Ralsalor.Printing.Services
{
    /// <summary>
    /// With a licence the commands open the print or the save-to-printer page of the backstage;
    /// without one they are the licence service's no-licence commands.
    /// </summary>
    public class PrintCommandService : IPrintCommandService
    {
        private readonly DelegateCommand _printCommand;
        private readonly DelegateCommand _saveToPrinterCommand;

        public PrintCommandService(IEventAggregator eventAggregator, ILicenseCommandService licenseCommandService, bool isLicensed)
        {
            _printCommand = isLicensed
                ? new DelegateCommand(() => eventAggregator.GetEvent<OpenSpecificBackstageItemEvent>().Publish(PrintingConstants.PrintBackstageItemPriority))
                : licenseCommandService.NoLicenseCommand;
            _saveToPrinterCommand = isLicensed
                ? new DelegateCommand(() => eventAggregator.GetEvent<OpenSpecificBackstageItemEvent>().Publish(PrintingConstants.SaveToPrinterBackstageItemPriority))
                : licenseCommandService.NoLicenseForSaveToPrinterCommand;
        }

        public DelegateCommand PrintCommand => _printCommand;

        public DelegateCommand SaveToPrinterCommand => _saveToPrinterCommand;
    }
}
