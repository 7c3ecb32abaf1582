/*
 * Carries one print job's command result alongside progress flags that callers set batch by batch,
 * and it always reports that it is not preparing.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Thermo.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Model {
    public class ThermoPrintStepStatus : IPrintStepStatus  {
        private readonly PrintCommandResult printBatches;

        public ThermoPrintStepStatus(PrintCommandResult printBatches) {
            this.printBatches = printBatches;
        }

        public PrintCommandResult PrintBatches => printBatches;

        public int BatchNumber { get; set; }

        public bool Finished { get; set; }

        public bool IsSucceeded { get; set; }

        /// <summary>
        /// A negative BatchNumber means not started, so the default of 0 already counts as started.
        /// </summary>
        public bool IsStarted => BatchNumber >= 0;

        public bool IsPreparing => false;

        public IPrinterStatus Status { get; set; }

        public bool IsErrorPossible { get; set; }
    }
}
