namespace Ralsalor.Printing.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core.Printing;
    using Ralsalor.ErrorReporter;
    using Ralsalor.Printing.Servers;

    /// <summary>
    /// What all printer processors share: dropping finished tasks after a while and handling a
    /// failed device exchange.
    /// </summary>
    public abstract class PrinterProcessorBase : IPrinterProcessor
    {
        private readonly IErrorProcessor _errorProcessor;
        private readonly _AppDomain _appDomain;

        protected PrinterProcessorBase(IErrorProcessor errorProcessor, _AppDomain appDomain)
        {
            _errorProcessor = errorProcessor;
            _appDomain = appDomain;
        }

        public abstract bool IsSupported(IDeviceViewModel deviceViewModel);

        public abstract bool ProcessPrint(IDeviceViewModel deviceViewModel, IList<IPrintDocumentTask> tasks, int doneTimeout);

        public abstract void InitPrint(IPrintDocumentTask task);

        /// <summary>
        /// A done task stays listed for doneTimeout milliseconds after it finished, so the printers
        /// pane can show its result, and is removed after that.
        /// </summary>
        protected void CleanUpDoneTasks(IList<IPrintDocumentTask> tasks, int doneTimeout)
        {
            var now = DateTime.Now;
            foreach (var task in tasks.Where(e => e.IsDone && (now - e.FinishTime).TotalMilliseconds > doneTimeout).ToList())
            {
                tasks.Remove(task);
            }
        }

        /// <summary>
        /// A failed exchange ends the task, so the queue goes on with the next one. The error is
        /// shown but not sent to the error server.
        /// </summary>
        protected void ProcessException(IPrintDocumentTask task, ApiException exception)
        {
            task.IsDone = true;
            _errorProcessor.Process(_appDomain, exception, false);
        }
    }
}
