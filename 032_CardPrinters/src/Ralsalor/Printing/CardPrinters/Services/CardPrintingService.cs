using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.CardPrinters.ViewModels;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Spooler printing whose devices are the print queues that take cards.
    /// </summary>
    public class CardPrintingService : SpoolerPrintingService, ICardPrintingService
    {
        public CardPrintingService(IPrintSpoolerDocumentService printSpoolerDocumentService,
            IMediaRepository mediaRepository,
            ITaskFactoryWrapper taskFactoryWrapper,
            IMarkerListComposer[] markerListComposers,
            IPrintServerWrapper printServerWrapper) :
            base(
                printSpoolerDocumentService,
                mediaRepository,
                taskFactoryWrapper,
                markerListComposers,
                printServerWrapper)
        {
        }

        /// <summary>
        /// Returns null for a queue without card support, so it is not listed.
        /// </summary>
        protected override IDeviceViewModel CreateDeviceViewModel(IRalsalorPrintQueue printQueue)
        {
            var viewModel = new CardDeviceViewModel(printQueue);
            if (!viewModel.IsValid)
            {
                return null;
            }

            return viewModel;
        }
    }
}
