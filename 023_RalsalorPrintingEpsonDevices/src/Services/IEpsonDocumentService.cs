using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    /// <summary>
    /// Builds the Epson pages of the markers and writes them into the hot folder.
    /// </summary>
    public interface IEpsonDocumentService : IPrintSpoolerDocumentService
    {
    }
}
