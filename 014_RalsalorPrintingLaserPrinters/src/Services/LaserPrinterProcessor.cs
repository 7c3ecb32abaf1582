/*
 * Handles print tasks for devices whose DeviceId is the laser code. Each ProcessPrint call first
 * clears finished tasks, then hands at most one task that is neither started nor preparing to the
 * printing service. It returns true only when no tasks remain, and false while any are left.
 * InitPrint gives a task a fresh LaserPrintStepStatus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.ErrorReporter;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;

using Prism.Events;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class LaserPrinterProcessor : PrinterProcessorBase
    {
        private readonly ILaserPrintingService _printingService;

        public LaserPrinterProcessor(ILaserPrintingService printingService, IEventAggregator eventAggregator, IErrorProcessor errorProcessor, _AppDomain appDomain)
            : base(eventAggregator, errorProcessor, appDomain)
        {
            _printingService = printingService;
        }

        public override bool IsSupported(IDeviceViewModel deviceViewModel)
        {
            return deviceViewModel.DeviceId == PrintersCodes.Laser;
        }

        public override bool ProcessPrint(Core.Printing.IDeviceViewModel deviceViewModel, System.Collections.Generic.IList<Printing.Servers.IPrintDocumentTask> tasks, int doneTimeout)
        {
            // The clean-up runs before the count check, so a list holding only finished tasks can
            // return true on this call.
            CleanUpDoneTasks(tasks, doneTimeout);
            if (tasks.Count == 0)
            {
                return true;
            }

            // If every remaining task is already started or preparing, nothing new is sent and
            // false is returned.
            var task = tasks.FirstOrDefault(tsk => tsk.Response.Status.IsStarted == false && tsk.Response.Status.IsPreparing == false);
            if (task == null)
            {
                return false;
            }
            // Only an ApiException is passed to the base class's ProcessException for this task;
            // any other exception propagates to the caller.
            try
            {
                _printingService.PrintDocument(task);
            }
            catch (ApiException ex)
            {
                ProcessException(task, ex);
            }
            return false;
        }
        public override void InitPrint(IPrintDocumentTask task)
        {
            task.Response.Status = new LaserPrintStepStatus();
        }
    }
}
