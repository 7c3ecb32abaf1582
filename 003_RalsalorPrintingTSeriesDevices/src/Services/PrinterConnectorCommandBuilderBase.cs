/*
 * Builds the connector commands that query and drive a T-series printer from the byte sequences of
 * the native commands service. Each command pairs a request buffer with the number of reply bytes
 * to read. The status query can carry a predicate that holds only in standby, and the batch
 * command sends the current batch of a print step without asking for a reply. Subclasses supply
 * the system information command.
 */
using Ralsalor.Core;
using Ralsalor.Printers.TSeries.Services;
using System;
using System.Linq;
using Mscorlib = System;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public abstract class PrinterConnectorCommandBuilderBase : IPrinterConnectorCommandBuilder
    {
        private readonly ITSeriesPrinterNativeCommandsService printerNativeCommandsService;

        public abstract IPrinterConnectorCommand BuildSystemInformationCommand();

        protected PrinterConnectorCommandBuilderBase(ITSeriesPrinterNativeCommandsService printerNativeCommandsService)
        {
            this.printerNativeCommandsService = printerNativeCommandsService;
        }

        /// <summary>
        /// Same request as BuildStatusCommand, but adds a predicate that parses the 10-byte reply
        /// and accepts only the standby state.
        /// </summary>
        public IPrinterConnectorCommand BuildStatusInformationCommand()
        {
            return new Printing.Models.PrinterConnectorCommand
            {
                Buffer = printerNativeCommandsService.StatusInformationCommand.ToArray(),
                ReadAmount = 10,
                Predicate = x => printerNativeCommandsService.ParseStatusInformation(x).PrinterState == Printers.TSeries.Enums.TSeriesPrinterState.Standby,
            };
        }
        public IPrinterConnectorCommand BuildMemorySpaceInformationCommand()
        {
            return new Printing.Models.PrinterConnectorCommand
            {
                Buffer = printerNativeCommandsService.MemorySpaceInformationCommand.ToArray(),
                ReadAmount = 28
            };
        }
        public IPrinterConnectorCommand BuildStatusCommand()
        {
            return new Printing.Models.PrinterConnectorCommand
            {
                Buffer = printerNativeCommandsService.StatusInformationCommand.ToArray(), ReadAmount = 10
            };
        }
        public IPrinterConnectorCommand BuildErrorCommand()
        {
            return new Printing.Models.PrinterConnectorCommand
            {
                Buffer = printerNativeCommandsService.ErrorInformationCommand.ToArray(),
                ReadAmount = 4
            };
        }
        /// <summary>
        /// Returns null for any status that is not a RalsalorPrintStepStatus.
        /// </summary>
        public IPrinterConnectorCommand BuildPrintBatchCommand(Core.Printing.IPrintStepStatus stepStatus)
        {
            Model.RalsalorPrintStepStatus tsStepStatus = stepStatus as Model.RalsalorPrintStepStatus;
            if (tsStepStatus == null)
            {
                return null;
            }
            return new Printing.Models.PrinterConnectorCommand
            {
                Predicate = x => false,
                NeedResult = false,
                Buffer = tsStepStatus.Batches[tsStepStatus.BatchNumber].Commands.ToArray(),
            };
        }
    }
}
