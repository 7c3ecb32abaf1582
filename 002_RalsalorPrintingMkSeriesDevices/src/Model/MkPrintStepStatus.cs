/*
 * Tracks one print step over a PrintCommandResult of command batches, with settable batch number,
 * finished, success, error-possible and printer status values; IsPreparing is always false.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public class MkPrintStepStatus : IPrintStepStatus
    {
        public MkPrintStepStatus(PrintCommandResult printBatches)
        {
            PrintBatches = printBatches;
        }

        public PrintCommandResult PrintBatches { get; }
        public int BatchNumber { get; set; }

        public bool Finished { get; set; }

        public bool IsSucceeded { get; set; }

        /// <summary>
        /// A new instance has BatchNumber 0 and so already counts as started; BatchNumber must be
        /// set negative to read as not started.
        /// </summary>
        public bool IsStarted => BatchNumber >= 0;

        public bool IsPreparing => false;

        public IPrinterStatus Status { get; set; }
        public bool IsErrorPossible { get; set; }
    }
}
