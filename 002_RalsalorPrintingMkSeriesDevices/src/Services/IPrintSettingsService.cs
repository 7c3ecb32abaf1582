/*
 * Stores, reapplies and resets print dialog printer settings for each device and media dimension
 * pair; applying returns a bool.
 */
using Ralsalor.Printing.MkSeriesDevices.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPrintSettingsService
    {
        bool ApplyStoredSettingsTo(IMkPrintDialogPrinterSettings printDialogSettings, int deviceId, int mediaDimensionId);

        void SaveSettingsFrom(IMkPrintDialogPrinterSettings printDialogSettings, int deviceId, int mediaDimensionId);
        void ResetToDefault(int deviceId, int mediaDimensionId);
    }
}
