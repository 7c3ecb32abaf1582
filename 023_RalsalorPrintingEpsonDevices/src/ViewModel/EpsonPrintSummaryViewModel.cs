using Prism.Mvvm;
using Prism.Events;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.ViewModel;

using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core;
using Ralsalor.Domain.Entities.AppSettings;
using System.Globalization;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    /// <summary>
    /// Epson printer print summary view model
    /// </summary>
    public partial class EpsonPrintSummaryViewModel : BindableBase, IPrintSummaryViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private int _markersCount;
        private decimal _expectedMaterialAmount;

        /// <summary>
        /// Gets name of data template used to render the instance.
        /// </summary>
        public string DataTemplateName => "EpsonPrinterPrintSummaryTemplate";
        /// <summary>
        /// Summary text
        /// </summary>
        public string SummaryText => string.Format(CultureInfo.InvariantCulture, PrintSummaryText, ExpectedMaterialAmount);

        /// <summary>
        /// Initializes a new instance of the <see cref="EpsonPrintSummaryViewModel"/> class.
        /// </summary>
        public EpsonPrintSummaryViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Gets or sets markers count
        /// </summary>
        public int MarkersCount
        {
            get => _markersCount;
            set
            {
                // The refresh event is published only when the count actually changes, which stops
                // repeated assignments from causing refresh loops.
                if (SetProperty(ref _markersCount, value))
                    _eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(false);
            }
        }

        /// <summary>
        /// Gets and sets expected material amount
        /// </summary>
        public decimal ExpectedMaterialAmount
        {
            get => _expectedMaterialAmount;
            set
            {
                // SummaryText is computed from this value, so the view is told to read it again
                // whenever the amount changes.
                if (SetProperty(ref _expectedMaterialAmount, value))
                    RaisePropertyChanged(nameof(SummaryText));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the given device is supported
        /// </summary>
        public bool IsSupported(int deviceId) => deviceId == PrintersCodes.Epson;

        /// <summary>
        /// Initialize PrintSummary
        /// </summary>
        /// <param name="media">Media used</param>
        /// <param name="printerSettings">Printer settings</param>
        /// <param name="documentSettings">Marker document settings</param>
        public void Initialize(IMedia media, IPrintDialogPrinterSettings printerSettings, IDocumentSettingsViewModel documentSettings)
        {
            //so far calculation is not supported
        }
    }
}
