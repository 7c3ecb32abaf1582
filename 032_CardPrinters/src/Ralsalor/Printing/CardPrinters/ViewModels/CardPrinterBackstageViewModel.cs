using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.CardPrinters.Services;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.CardPrinters.ViewModels
{
    /// <summary>
    /// Card backstage built on the shared spooler backstage.
    /// </summary>
    public class CardPrinterBackstageViewModel : SpoolerPrinterBackstageViewModel
    {
        public CardPrinterBackstageViewModel(IEventAggregator eventAggregator, ITaskFactoryWrapper taskFactoryWrapper, IPrintPreviewViewModel printPreviewViewModel, ICardPrintingService printingService, IPrintSummaryViewModel printSummaryViewModel)
            : base(eventAggregator, taskFactoryWrapper, printPreviewViewModel, printingService, printSummaryViewModel)
        {
        }

        protected override int SupportedPrinter => PrintersCodes.Card;

        /// <summary>
        /// The driver's card settings are sent as they are; the landscape orientation is set on
        /// the print ticket by the spooler.
        /// </summary>
        protected override byte[] ProcessDevMode(byte[] devMode)
        {
            return devMode;
        }
    }
}
