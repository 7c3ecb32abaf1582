/*
 * Epson spooler printing service. Sending is left to the base class, which gets the Epson document
 * service. The printer properties command opens the Epson settings dialog, and print queues become
 * Epson device view models.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    #region using

    using Core;
    using Core.Printing;
    using Core.Services;
    using Core.Wrappers;
    using Printing.Models;
    using Spooling.Services;
    using static Core.PrintingDevicePrinterSettingsBase;
    using ViewModel;

    #endregion

    public class EpsonPrintingService : SpoolerPrintingService, IEpsonPrintingService
    {
        #region private fields

        private readonly IEpsonPrintSettingsService printSettingsService;

        #endregion

        #region constructors

        public EpsonPrintingService(
            IEpsonDocumentService epsonDocumentService,
            Domain.Interfaces.AppSettings.IMediaRepository mediaRepository,
            ITaskFactoryWrapper taskFactoryWrapper,
            IMarkerListComposer[] markerListComposers,
            IPrintServerWrapper printServerWrapper,
            IEpsonPrintSettingsService epsonPrintSettingsService
        ) : base(epsonDocumentService, mediaRepository, taskFactoryWrapper, markerListComposers, printServerWrapper)
        {
            this.printSettingsService = epsonPrintSettingsService;
        }

        #endregion

        #region public methods

        public override void OpenPrinterProperties(string printerName, ref byte[] devMode)
        {
            // printerName and devMode are not used, so devMode comes back unchanged.
            this.printSettingsService.OpenPrintSettings();
        }

        #endregion
        
        #region protected methods

        protected override Core.Printing.IDeviceViewModel CreateDeviceViewModel(
            IRalsalorPrintQueue printQueue)
        {
            var vm = new EpsonDeviceViewModel(printQueue);
            // A queue whose view model is not valid yields null instead of a device.
            return vm.IsValid ? vm : null;
        }

        #endregion
    }
}
