using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.ErrorReporter;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.Spooling.Services
{
    public class SpoolingPrinterProcessor<T> : PrinterProcessorBase where T : ISpoolerPrintingService
    {
        private readonly T _printingService;


        public SpoolingPrinterProcessor(T printingService, IErrorProcessor errorProcessor, _AppDomain appDomain) : base(errorProcessor, appDomain)
        {
            _printingService = printingService;
        }

        public override bool IsSupported(IDeviceViewModel deviceViewModel)
        {
            // Laser and card devices are both served by this processor.
            bool isLaserProcessor = deviceViewModel.DeviceId == PrintersCodes.Laser;
            bool isCardProcessor = deviceViewModel.DeviceId == PrintersCodes.Card;
            return isLaserProcessor || isCardProcessor;
        }

        public override bool ProcessPrint(IDeviceViewModel deviceViewModel, IList<Servers.IPrintDocumentTask> tasks, int doneTimeout)
        {
            // Done tasks past the timeout are removed first, so an empty list afterwards means
            // everything is finished.
            CleanUpDoneTasks(tasks, doneTimeout);
            if (tasks.Count == 0)
            {
                return true;
            }
            // Only a task that is neither started nor preparing is picked; if all remaining tasks
            // are in progress, false keeps the step waiting.
            var task = tasks.FirstOrDefault(x => !x.Response.Status.IsStarted && !x.Response.Status.IsPreparing);
            if(task == null)
            {
                return false;
            }
            try
            {
                // Only ApiException is handled here; any other exception propagates to the caller.
                _printingService.PrintDocument(task);
            }
            catch (ApiException apiException)
            {
                ProcessException(task, apiException);
            }
            //Always returns false
            //Previously when done for the current printer was returned true, then the printing step went to the next one. 
            //Now I want to all printers to wait while laser generates the final document. It's much simplier when
            //printing manager decides when the step is finished even the printer is the same twice!
            return false;
        }

        public override void InitPrint(Servers.IPrintDocumentTask task)
        {
            // A fresh status has IsStarted unset, which makes the task eligible for selection in
            // ProcessPrint.
            task.Response.Status = new SpoolerPrintStepStatus();
        }
    }
}
