/*
 * Builds connector commands for a status query, a firmware info query and the sending of one print
 * batch. Query buffers come from the native commands service, while the batch buffer is taken from
 * the step status at its current batch number.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class ZebraPrinterConnectorCommandBuilder : IPrinterConnectorCommandBuilder
    {
        private readonly IPrinterNativeCommandsService printerNativeCommandsService;
        public ZebraPrinterConnectorCommandBuilder(IPrinterNativeCommandsService printerNativeCommandsService)
        {
            this.printerNativeCommandsService = printerNativeCommandsService;
        }
        public IPrinterConnectorCommand BuildStatusCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer = printerNativeCommandsService.HostStatusQuery(),
                ReadAmount = 82
            };
        }
        public IPrinterConnectorCommand BuildPrintBatchCommand(IPrintStepStatus stepStatus)
        {
            var thermoStepStatus = stepStatus as ThermoPrintStepStatus;
            if (thermoStepStatus == null)
                return null;
            // Captured when the command is built, not when it runs, so the pre-action sees the
            // printing state of that moment.
            bool wasPrinting = thermoStepStatus.Status?.IsPrinting == true;
            var command = new PrinterConnectorCommand
            {
                NeedResult = false,
                PreAction = () => !wasPrinting && IsBatchNumberExist(thermoStepStatus),
                PostCommandDelay = 500
            };
            // With an index out of range, the buffer is left unset.
            if (IsBatchNumberExist(thermoStepStatus))
                command.Buffer = thermoStepStatus.PrintBatches.Commands[thermoStepStatus.BatchNumber];
            return command;
        }
        public IPrinterConnectorCommand BuildFirmwareVersionInfoCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer = printerNativeCommandsService.HostInfoQuery(),
                ReadAmount = 30,
                MaxReadAmount = 100
            };
        }
        private static bool IsBatchNumberExist(ThermoPrintStepStatus stepStatus)
        {
            // Valid indices run from 0 to Count - 1: with 3 commands, 0 to 2 pass, while -1 and 3
            // fail.
            return stepStatus.BatchNumber < stepStatus.PrintBatches.Commands.Count &&
                   stepStatus.BatchNumber > -1;
        }
    }
}
