using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    /// <summary>
    /// Spooler printing service of the Epson printer; its documents go to the hot folder.
    /// </summary>
    public interface IEpsonPrintingService : ISpoolerPrintingService
    {
    }
}
