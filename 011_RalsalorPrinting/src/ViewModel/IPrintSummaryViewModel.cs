/*
 * Summary panel for a print job: after Initialize with media, printer settings and document
 * settings, it shows summary text next to the marker count and expected material amount.
 */
namespace Ralsalor.Printing.ViewModel
{
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Domain.Entities.AppSettings;

    public interface IPrintSummaryViewModel : IDataTemplateNameProvider
    {
        string SummaryText { get; }

        int MarkersCount { get; set; }

        decimal ExpectedMaterialAmount { get; set; }

        bool IsSupported(int deviceId);

        void Initialize(IMedia media, IPrintDialogPrinterSettings printerSettings, IDocumentSettingsViewModel documentSettings);
    }
}
