using System;
using System.Globalization;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.LaserPrinters.Properties;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.LaserPrinters.ViewModel
{
    /// <summary>
    /// Print summary that estimates how many sheets a job fills from the marker count and the
    /// sheet's label grid.
    /// </summary>
    public class LaserPrintSummaryViewModel : BindableBase, IPrintSummaryViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private decimal _expectedMaterialAmount;
        private int _markersCount;
        // 1 by 1 until Initialize sets the sheet grid, so the division never is by zero.
        private int _columns = 1;
        private int _rows = 1;

        public LaserPrintSummaryViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public string DataTemplateName => "LaserPrintSummaryTemplate";

        public string SummaryText => string.Format(CultureInfo.InvariantCulture, Resources.PrintDialogSummary, ExpectedMaterialAmount);

        public int MarkersCount
        {
            get => _markersCount;
            set
            {
                if (SetProperty(ref _markersCount, value))
                {
                    // A part-filled sheet still takes a whole sheet: 25 labels on 5 x 4 give 2.
                    ExpectedMaterialAmount = Math.Ceiling((decimal)_markersCount / (_columns * _rows));
                    _eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(false);
                }
            }
        }

        public decimal ExpectedMaterialAmount
        {
            get => _expectedMaterialAmount;
            set
            {
                if (SetProperty(ref _expectedMaterialAmount, value))
                {
                    RaisePropertyChanged(nameof(SummaryText));
                }
            }
        }

        public bool IsSupported(int deviceId) => deviceId == PrintersCodes.Laser;

        public void Initialize(IMedia media, IPrintDialogPrinterSettings printerSettings, IDocumentSettingsViewModel documentSettings)
        {
            // Other media keep the previous grid.
            if (media.MediaDimension is IPaperSheetMediaDimension sheet)
            {
                _columns = sheet.Columns;
                _rows = sheet.Rows;
            }
        }
    }
}
