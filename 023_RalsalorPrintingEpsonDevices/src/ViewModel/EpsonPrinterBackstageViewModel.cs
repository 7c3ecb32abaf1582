using Prism.Commands;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Services;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    /// <summary>
    /// Epson Printer Backstage ViewModel Class
    /// </summary>
    public class EpsonPrinterBackstageViewModel : SpoolerPrinterBackstageViewModel, IPrinterBackstageViewModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EpsonPrinterBackstageViewModel"/> class.
        /// </summary>
        public EpsonPrinterBackstageViewModel(IEventAggregator eventAggregator, ITaskFactoryWrapper taskFactoryWrapper, IPrintPreviewViewModel printPreviewViewModel, IEpsonPrintingService printingService, IPrintSummaryViewModel printSummaryViewModel)
            : base(eventAggregator, taskFactoryWrapper, printPreviewViewModel, printingService, printSummaryViewModel)
        {
        }

        #endregion   

        /// <summary>
        /// Process DEVMODE data for printing
        /// </summary>
        /// <param name="devMode">Initial DEVMOD block</param>
        /// <returns>Processed DEVMOD</returns>
        protected override byte[] ProcessDevMode(byte[] devMode) => new byte[] { };

        #region IPrinterBackstageViewModel

        /// <summary>
        /// Gets device supported by the view model
        /// </summary>
        protected override int SupportedPrinter => PrintersCodes.Epson;

        /// <summary>
        /// Every interface member below forwards to the base spooler implementation, so Epson
        /// behaviour differs from the base only through ProcessDevMode and SupportedPrinter.
        /// </summary>
        void IPrinterBackstageViewModel.Initialize(int deviceId, IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            base.Initialize(deviceId, media, documentTemplate, backstage);
        }

        bool IPrinterBackstageViewModel.IsSupported(int deviceId)
        {
            return base.IsSupported(deviceId);
        }

        void IPrinterBackstageViewModel.Print(IMarkingDocument document, bool printFirst, IPrintSettings settings)
        {
            base.Print(document, printFirst, settings);
        }

        IPrintPreviewViewModel IPrinterBackstageViewModel.PrintPreview => base.PrintPreview;

        IPrintSummaryViewModel IPrinterBackstageViewModel.PrintSummary => base.PrintSummary;

        /// <summary>
        /// Gets value indicating whether can change print dialog printer properties
        /// </summary>
        bool IPrinterBackstageViewModel.IsPrinterPropertiesChangeEnabled => base.IsPrinterPropertiesChangeEnabled;

        /// <summary>
        /// Gets printer properties command
        /// </summary>
        DelegateCommand IPrinterBackstageViewModel.PrinterPropertiesCommand => base.PrinterPropertiesCommand;

        /// <summary>
        /// Gets value indicating whether assigning printer to media is supported
        /// </summary>
        bool IPrinterBackstageViewModel.IsPrinterToMediaAssignmentSupported => base.IsPrinterToMediaAssignmentSupported;

        /// <summary>
        /// Both accessors go straight to the base property, so a value set through the interface is
        /// the same one the base class reads.
        /// </summary>
        bool IPrinterBackstageViewModel.IsPrinterToMediaAssignmentRequested
        {
            get => base.IsPrinterToMediaAssignmentRequested;
            set => base.IsPrinterToMediaAssignmentRequested = value;
        }

        #endregion

        #region IPrintersListViewModel

        /// <summary>
        /// Busy state and busy text come only from the base class; this class adds no busy handling
        /// of its own.
        /// </summary>
        bool Ralsalor.Core.ViewModels.IPrintersListViewModel.IsBusy => base.IsBusy;

        string Ralsalor.Core.ViewModels.IPrintersListViewModel.BusyContent => base.BusyContent;

        void Ralsalor.Core.ViewModels.IPrintersListViewModel.UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
        }

        #endregion
    }
}
