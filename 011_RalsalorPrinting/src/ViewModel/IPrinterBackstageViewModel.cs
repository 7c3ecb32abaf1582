/*
 * Printer-side part of the print backstage: it lists printers, holds the preview and summary view
 * models, and after Initialize with a device id, media, template and backstage it can print a
 * document.
 */
namespace Ralsalor.Printing.ViewModel
{
    using System.ComponentModel;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Prism.Commands;

    public interface IPrinterBackstageViewModel : IPrintersListViewModel, INotifyPropertyChanged
    {
        IPrintPreviewViewModel PrintPreview { get; }

        IPrintSummaryViewModel PrintSummary { get; }

        void Initialize(int deviceId, IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage);
        
        bool IsPrinterPropertiesChangeEnabled { get; }

        DelegateCommand PrinterPropertiesCommand { get; }

        bool IsSupported(int deviceId);

        void Print(IMarkingDocument document, bool printFirst, IPrintSettings settings);

        bool IsPrinterToMediaAssignmentSupported { get; }

        /// <summary>
        /// The requested flag can be set, while the supported flag is read-only and tells whether
        /// printer-to-media assignment is available.
        /// </summary>
        bool IsPrinterToMediaAssignmentRequested { get; set; }
    }
}
