/*
 * Tracks a print job sent in batches: it takes the command batches and expected storage from a
 * prepared result, and BatchNumber picks the batch that the command builder sends.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printing.TSeriesDevices.Services;
using System.Collections.Generic;

namespace Ralsalor.Printing.TSeriesDevices.Model
{
    public class RalsalorPrintStepStatus : IPrintStepStatus
    {
        public int ExpectedStorage { get; }
        public int InitialStorageFree { get; set; }
        public IList<PrinterCommandsSet> Batches { get; }

        public RalsalorPrintStepStatus(PrintCommandResult printCommand)
        {
            Batches = printCommand.Batches;
            ExpectedStorage = printCommand.ExpectedStorage;
        }

        public bool Finished { get; set; }

        public bool IsSucceeded { get; set; }

        /// <summary>
        /// BatchNumber defaults to 0, so a new status already reports started unless the caller
        /// first sets a negative number.
        /// </summary>
        public bool IsStarted { get { return BatchNumber >= 0; } }

        public bool IsPreparing { get { return false; } }    

        public int BatchNumber { get; set; }

        public IPrinterStatus Status { get; set; }
    }
}
