/*
 * Decides, on each call for a Falcon print task, whether printing must pause so the operator can
 * change the page. It compares the page of the current batch with the previous batch. At a page
 * boundary it sets WaitForPageFinished, which makes BuildPrintBatchCommand return null, and once
 * the device reports Idle it adds a PageChangeRequiredUserAction and publishes
 * PageChangeRequiredEvent. After the operator marks that action done, a later call releases the
 * wait and removes completed actions so batches continue. The result is true while a page change
 * is pending.
 */
using System.Linq;
using Prism.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Printing.EngravingDevices.Extensions;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconPrinterProcessorNotificationService : PrinterProcessorNotificationService, IFalconPrinterProcessorNotificationService
    {
        /// <summary>
        /// Id shared by every page-change user action this class adds, checks and removes.
        /// </summary>
        private const int PageChangeRequiredId = 2;

        private readonly IEventAggregator eventAggregator;

        public FalconPrinterProcessorNotificationService(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        public bool ProcessChangePageNotification(IPrintDocumentTask task)
        {
            // An unfinished page-change action means the operator has not yet confirmed, so the
            // pause continues.
            if (task.UserActions.Any(e => e.Id == PageChangeRequiredId && !e.IsDone))
            {
                return true;
            }

            if (task.Response.Status is not FalconPrintStepStatus falconPrintStepStatus)
            {
                return false;
            }

            // Only indices 1 to Count-1 can begin a new page, because batch 0 has no predecessor.
            // With three batches, only 1 and 2 are examined.
            if (falconPrintStepStatus.BatchNumber < 1
                || falconPrintStepStatus.BatchNumber > falconPrintStepStatus.CommandResult.Batches.Count - 1)
            {
                return false;
            }

            var nextBatch = falconPrintStepStatus.CommandResult.Batches[falconPrintStepStatus.BatchNumber];
            var previousBatch = falconPrintStepStatus.BatchNumber > 0
                && falconPrintStepStatus.BatchNumber < falconPrintStepStatus.CommandResult.Batches.Count
                    ? falconPrintStepStatus.CommandResult.Batches[falconPrintStepStatus.BatchNumber - 1]
                    : nextBatch;

            // With batch pages 1, 1, 2 and BatchNumber 2, pages 2 and 1 differ, so page-change
            // handling continues. With BatchNumber 1 it returns here.
            if (nextBatch.PageNumber == previousBatch.PageNumber)
            {
                return false;
            }

            falconPrintStepStatus.PageNumber = nextBatch.PageNumber;
            // PageChangeNotificationBatchNumber marks the batch whose page change was already
            // raised or confirmed. Reaching that batch again releases the wait instead of raising
            // a second action.
            if (falconPrintStepStatus.PageChangeNotificationBatchNumber == falconPrintStepStatus.BatchNumber)
            {
                falconPrintStepStatus.WaitForPageFinished = false;
                ClearPrintUserActions(task);
                return false;
            }

            // An action already confirmed for this same page also releases the wait, and the batch
            // is recorded so later calls take the branch above.
            if (task.UserActions
                .OfType<IPageChangeRequiredUserAction>()
                .Any(e => e.Id == PageChangeRequiredId && e.IsDone && e.CurrentPageNumber == nextBatch.PageNumber))
            {
                falconPrintStepStatus.PageChangeNotificationBatchNumber = falconPrintStepStatus.BatchNumber;
                falconPrintStepStatus.WaitForPageFinished = false;
                ClearPrintUserActions(task);
                return false;
            }

            falconPrintStepStatus.WaitForPageFinished = true;

            // The action is raised only once the device reports GrblStates.Idle, so the previous
            // page finishes first. Until then the wait flag keeps further batches from being sent.
            if (!IsPrintingCompleted(falconPrintStepStatus.Status))
            {
                return false;
            }

            falconPrintStepStatus.WaitForPageFinished = false;
            falconPrintStepStatus.PageChangeNotificationBatchNumber = falconPrintStepStatus.BatchNumber;

            // The action carries the page to load next and the page of the last batch as the final
            // page.
            var pageChangeUserAction =
                new PageChangeRequiredUserAction(PageChangeRequiredId, nextBatch.PageNumber,
                    falconPrintStepStatus.CommandResult.Batches.Last().PageNumber);

            task.UserActions.Add(pageChangeUserAction);
            eventAggregator.GetEvent<PageChangeRequiredEvent>().Publish(pageChangeUserAction);
            return true;
        }

        private static bool IsPrintingCompleted(IPrinterStatus printerStatus)
        {
            return printerStatus is FalconDeviceStatus falconDeviceStatus
                && falconDeviceStatus.GrblState == GrblStates.Idle;
        }

        private static void ClearPrintUserActions(IPrintDocumentTask printDocumentTask)
        {
            // ToList copies the matching actions first, so removing them does not alter the
            // collection being enumerated.
            var completedPrintUserActions = printDocumentTask.UserActions
                .Where(e => e.Id == PageChangeRequiredId && e.IsDone)
                .ToList();
            if (completedPrintUserActions.IsEmpty())
            {
                return;
            }

            foreach (var userAction in completedPrintUserActions)
            {
                printDocumentTask.UserActions.Remove(userAction);
            }
        }
    }
}
