/*
 * T1000 print dialog settings view model. It keeps its own backing field for
 * PrintLengthAdjustment; a set that changes the value calls MarkIsDirty through SetProperty. It
 * reports its class name as the data template name.
 */
using Prism.Events;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.TSeriesDevices.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T1000.ViewModel
{
    public class T1000PrintDialogPrinterSettingsViewModel : PrintDialogPrinterSettingsViewModel, IT1000PrintDialogPrinterSettingsViewModel
    {
        private decimal _printLengthAdjustment;

        public T1000PrintDialogPrinterSettingsViewModel(IEventAggregator eventAggregator, IPrintSettingsService printSettingsService)
            : base(eventAggregator, printSettingsService)
        {
        }

        public override decimal PrintLengthAdjustment
        {
            get => _printLengthAdjustment;
            set => SetProperty(ref _printLengthAdjustment, value, MarkIsDirty);
        }

        public override string DataTemplateName => nameof(T1000PrintDialogPrinterSettingsViewModel);
    }
}
