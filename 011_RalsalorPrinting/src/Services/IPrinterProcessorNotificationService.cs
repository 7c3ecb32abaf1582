/*
 * Handles a change-media notification for a task, given the tasks already processed, and returns a
 * bool result.
 */
namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using Ralsalor.Printing.Servers;

    public interface IPrinterProcessorNotificationService
    {
        bool ProcessChangeMediaNotification(IPrintDocumentTask task, IEnumerable<IPrintDocumentTask> processedTasks);
    }
}
