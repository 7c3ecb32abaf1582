/*
 * Declares a contract for keeping printer settings per pair of device id and media dimension id:
 * apply, save, or reset.
 */
using Ralsalor.Database.Core.Printing;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IPrintSettingsService
    {
        /// <summary>
        /// Uses the same id pair as the save and reset members.
        /// </summary>
        bool ApplyStoredSettingsTo(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId);

        void SaveSettingsFrom(IStorablePrinterSettings printDialogSettings, int deviceId, int mediaDimensionId);

        void ResetToDefault(int deviceId, int mediaDimensionId);
    }
}
