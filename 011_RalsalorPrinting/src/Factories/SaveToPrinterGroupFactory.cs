/*
 * Adds the save-to-printer page to the backstage, handing it the service's SaveToPrinterCommand;
 * unlike PrintingGroupFactory it adds no ribbon buttons.
 */
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.Factories
{
    /// <summary>
    /// Adds the save-to-printer page to the backstage.
    /// </summary>
    public class SaveToPrinterGroupFactory : IAdditionalBackstageItem
    {
        private readonly IPrintCommandService _printCommandService;
        private readonly ISaveToPrinterBackstageViewModel _saveToPrinterBackstageViewModel;

        public SaveToPrinterGroupFactory(IPrintCommandService printCommandService, ISaveToPrinterBackstageViewModel saveToPrinterBackstageViewModel)
        {
            _printCommandService = printCommandService;
            _saveToPrinterBackstageViewModel = saveToPrinterBackstageViewModel;
        }

        /// <summary>
        /// Initialize runs on every call, and the same injected view model instance comes back each
        /// time, so repeated calls rebind the same page.
        /// </summary>
        public IRibbonBackstageItemViewModel CreateBackstageItemViewModel()
        {
            _saveToPrinterBackstageViewModel.Initialize(_printCommandService.SaveToPrinterCommand);
            return _saveToPrinterBackstageViewModel;
        }
    }
}
