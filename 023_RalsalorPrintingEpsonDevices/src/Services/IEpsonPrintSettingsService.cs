/*
 * Declares a single call that opens the Epson print settings.
 */
namespace Ralsalor.Printing.EpsonDevices.Services
{
    public interface IEpsonPrintSettingsService
    {
        void OpenPrintSettings();
    }
}
