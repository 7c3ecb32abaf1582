/*
 * Sets the device of the opened document to a printer id, then publishes PrinterChangedEvent with
 * the document id and selects that printer in the ribbon. Execute uses the requested id. Undo uses
 * the id read when the parameters were applied.
 */
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Events;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Service;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Undoable change of the printer of the opened document. The navigator and the project
    /// explorer follow PrinterChangedEvent; the ribbon shows the printer in effect.
    /// </summary>
    public class ChangePrinterCommand : ITrackableCommand
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IUpdateSelectedPrinterService _updateSelectedPrinterService;
        private INavigatorViewModelCore _navigatorViewModel;
        private int _printerId;
        private int _previousPrinterId;

        public ChangePrinterCommand(IEventAggregator eventAggregator, IUpdateSelectedPrinterService updateSelectedPrinterService)
        {
            _eventAggregator = eventAggregator;
            _updateSelectedPrinterService = updateSelectedPrinterService;
        }

        public void ApplyParameters(INavigatorViewModelCore navigatorViewModel, int printerId)
        {
            _navigatorViewModel = navigatorViewModel;
            _printerId = printerId;
            // Read at ApplyParameters, not at Execute, so undo returns to the printer in effect at
            // that moment.
            _previousPrinterId = navigatorViewModel.PrinterId;
        }

        public void Execute()
        {
            ChangePrinter(_printerId);
        }

        public void Undo()
        {
            ChangePrinter(_previousPrinterId);
        }

        /// <summary>
        /// The document's DeviceId is set before the event is published, and the ribbon is updated
        /// last.
        /// </summary>
        private void ChangePrinter(int printerId)
        {
            var document = _navigatorViewModel.OpenedDocument;
            document.DeviceId = printerId;
            _eventAggregator.GetEvent<PrinterChangedEvent>().Publish(new PrinterChangedData(document.Id, printerId));
            _updateSelectedPrinterService.SelectPrinterInRibbonCombo(printerId);
        }
    }
}
