/*
 * Adds page-change handling to printer processor notifications; the bool reports the result for
 * the given task.
 */
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconPrinterProcessorNotificationService : IPrinterProcessorNotificationService
    {
        bool ProcessChangePageNotification(IPrintDocumentTask task);
    }
}
