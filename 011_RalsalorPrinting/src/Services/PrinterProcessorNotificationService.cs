/*
 * Decides whether a print task needs the operator to change media before it runs, by comparing the
 * media id of its marking document with that of the last processed task. When the ids differ, it
 * adds a change-media user action to the task and publishes that action through the event
 * aggregator. It returns true only when it raised such a request.
 */
using System.Linq;
using Prism.Events;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;

namespace Ralsalor.Printing.Services
{
    public class PrinterProcessorNotificationService : IPrinterProcessorNotificationService
    {
        private const int ChangeMediaActionId = 1;

        private readonly IEventAggregator _evenetAggregator;

        public PrinterProcessorNotificationService(IEventAggregator eventAggregator)
        {
            _evenetAggregator = eventAggregator;
        }

        public bool ProcessChangeMediaNotification(IPrintDocumentTask task, System.Collections.Generic.IEnumerable<IPrintDocumentTask> processedTasks)
        {
            // A task already holding this action returns false, so repeated calls never add a
            // second prompt.
            if (task.UserActions.Any(e => e.Id == ChangeMediaActionId))
                return false;

            var lastProcessedTask = processedTasks.LastOrDefault();

            // No check is made before status exists, once the task has started, or when nothing
            // was processed yet, so the first task never prompts.
            if (task.Response.Status is null ||
                task.Response.Status.IsStarted ||
                lastProcessedTask is null)
            {
                return false;
            }

            var markingDocument = task.Request.MarkingDocument;
            var markingDocumentMedia = markingDocument.MediaId;
            var processedTaskMediaId = lastProcessedTask.Request.MarkingDocument.MediaId;

            if (markingDocumentMedia == processedTaskMediaId)
            {
                return false;
            }

            var userAction =
                new ChangingMediaRequiredUserAction(ChangeMediaActionId, markingDocumentMedia, markingDocument.Name);

            // The action is stored on the task before publishing, which makes the duplicate check
            // above see it on later calls.
            task.UserActions.Add(userAction);
            _evenetAggregator.GetEvent<ChangingMediaRequiredEvent>().Publish(userAction);

            return true;
        }
    }
}
