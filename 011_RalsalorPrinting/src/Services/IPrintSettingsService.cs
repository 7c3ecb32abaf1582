/*
 * Keeps print dialog settings for each pair of device and media dimension: it applies stored
 * values, saves the current ones, or resets that pair to defaults.
 */
namespace Ralsalor.Printing.Services
{
    using Ralsalor.Database.Core.Printing;

    public interface IPrintSettingsService
    {
        bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId);

        void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId);

        void ResetToDefault(int deviceId, int mediaDimensionId);
    }
}
