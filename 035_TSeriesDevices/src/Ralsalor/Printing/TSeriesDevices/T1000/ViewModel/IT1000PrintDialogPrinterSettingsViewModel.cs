using Ralsalor.Printing.TSeriesDevices.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T1000.ViewModel
{
    /// <summary>
    /// Print dialog settings of the T800/T1000 models.
    /// </summary>
    public interface IT1000PrintDialogPrinterSettingsViewModel : IPrintDialogPrinterSettingsViewModel
    {
    }
}
