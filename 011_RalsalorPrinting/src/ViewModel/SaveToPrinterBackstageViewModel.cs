/*
 * Reuses the print backstage page whole, overriding only three members: print mode is off, and the
 * page gets its own menu position and header.
 */
namespace Ralsalor.Printing.ViewModel
{
    using Prism.Events;
    using Ralsalor.Core.Services;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Domain.Interfaces.AppSettings;
    using Ralsalor.Printing.Properties;
    using Ralsalor.Printing.Services;
    using Ralsalor.Printing.Services.MarkingDocumentUpdaters;

    /// <summary>
    /// The save-to-printer page: the print page with the devices' save settings, which stores the
    /// markers on the printer instead of printing them.
    /// </summary>
    public class SaveToPrinterBackstageViewModel : PrintBackstageViewModel, ISaveToPrinterBackstageViewModel
    {
        /// <summary>
        /// Takes the same dependencies as the base and passes them on unchanged, so this page runs
        /// on the same services and printer pages as the print page.
        /// </summary>
        public SaveToPrinterBackstageViewModel(IEventAggregator eventAggregator,
            IPrintRangeService printRangeService,
            ISaveDocumentService saveDocumentService,
            IMediaRepository mediaRepository,
            IPrintService printService,
            IMarkingDocumentBuilder markingDocumentBuilder,
            IPrinterBackstageViewModel[] printerBackstageViewModels)
            : base(eventAggregator, printRangeService, saveDocumentService, mediaRepository, printService, markingDocumentBuilder, printerBackstageViewModels)
        {
        }

        /// <summary>
        /// False marks this page as the save page rather than the print page.
        /// </summary>
        protected override bool IsPrintMode => false;

        /// <summary>
        /// Its position in the backstage menu; OpenSpecificBackstageItemEvent also uses this value
        /// to open the page.
        /// </summary>
        public override byte Priority => Ralsalor.Printing.PrintingConstants.SaveToPrinterBackstageItemPriority;

        public override string Header => Resources.SaveOnPrinterDialogTitle;
    }
}
