using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Printing over card printers through the Windows print spooler.
    /// </summary>
    public interface ICardPrintingService : ISpoolerPrintingService
    {
    }
}
