/*
 * Puts printing into two places of the ribbon UI. The backstage item is the print view model,
 * given the shared print command just before it is returned. The main tools tab gets a
 * large-button group with a print button and a save-to-printer button, both bound to commands from
 * IPrintCommandService.
 */
using Prism.Commands;
using Ralsalor.Core.Factories;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.Properties;
using Ralsalor.Printing.Services;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Printing.Factories
{
    /// <summary>
    /// Adds the print page to the backstage and the print button to the main tools tab.
    /// </summary>
    public class PrintingGroupFactory : IAdditionalBackstageItem, IMainToolsRibbonTabGroupFactory
    {
        /// <summary>
        /// Pack URI into the resources assembly; the group and both buttons show this one image.
        /// </summary>
        private const string PrintImage = "/Ralsalor.Resources;component/Images/print_32.png";

        private readonly IPrintCommandService _printCommandService;
        private readonly IPrintBackstageViewModel _printBackstageViewModel;

        public PrintingGroupFactory(IPrintCommandService printCommandService, IPrintBackstageViewModel printBackstageViewModel)
        {
            _printCommandService = printCommandService;
            _printBackstageViewModel = printBackstageViewModel;
        }

        /// <summary>
        /// Initialize runs on every call, and the same injected view model instance is returned
        /// each time.
        /// </summary>
        public IRibbonBackstageItemViewModel CreateBackstageItemViewModel()
        {
            _printBackstageViewModel.Initialize(_printCommandService.PrintCommand);
            return _printBackstageViewModel;
        }

        public RibbonGroupViewModel CreateAdditionalGroup()
        {
            return new RibbonGroupViewModel(Resources.PrintingGroupName, PrintImage,
                new RibbonButtonViewModel(Resources.RibbonPrintButtonLabel, ButtonSize.Large, PrintImage, _printCommandService.PrintCommand),
                new RibbonButtonViewModel(Resources.RibbonSaveOnPrinterButtonLabel, ButtonSize.Large, PrintImage, _printCommandService.SaveToPrinterCommand));
        }
    }
}
