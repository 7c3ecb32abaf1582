/*
 * Adds T2000 length adjustment to the print dialog printer settings: a mode that callers can only
 * read, a flag for whether that mode may change, and the minimum, maximum and number of decimal
 * digits for the adjustment value.
 */
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printing.TSeriesDevices.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T2000.ViewModel
{
    public interface IT2000PrintDialogPrinterSettingsViewModel : IPrintDialogPrinterSettingsViewModel
    {
        #region Properties

        bool IsAdjustmentModeChangeEnabled { get; set; }

        LengthAdjustmentModes SelectedLengthAdjustmentMode { get; }

        decimal MinimalAdjustmentValue { get; set; }

        decimal MaximalAdjustmentValue { get; set; }
        
        int AdjustmentValueDecimalDigits { get; set; }

        #endregion Properties
    }
}
