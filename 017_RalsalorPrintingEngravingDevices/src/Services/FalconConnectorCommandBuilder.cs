/*
 * Builds connector commands for a Falcon engraver. The status, settings and information queries
 * wrap a buffer from the native command service with a read amount of 1. BuildPrintBatchCommand
 * turns the current batch of a FalconPrintStepStatus into a command. It returns null while the
 * step waits for a page change or has no unsent batch, so callers must treat null as nothing to
 * send now.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconConnectorCommandBuilder : IFalconConnectorCommandBuilder
    {
        private readonly IFalconNativeCommandService falconNativeCommandService;

        public FalconConnectorCommandBuilder(IFalconNativeCommandService falconNativeCommandService)
        {
            this.falconNativeCommandService = falconNativeCommandService;
        }

        public IPrinterConnectorCommand BuildStatusCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer = falconNativeCommandService.PrinterStatusQuery(),
                ReadAmount = 1
            };
        }

        public IPrinterConnectorCommand PrinterGrblSettingsCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer = falconNativeCommandService.PrinterGrblSettingsQuery(),
                ReadAmount = 1
            };
        }

        public IPrinterConnectorCommand BuildPrintBatchCommand(IPrintStepStatus stepStatus)
        {
            if (stepStatus is not FalconPrintStepStatus falconPrintStepStatus)
            {
                return null;
            }

            if (falconPrintStepStatus.WaitForPageFinished)
            {
                return null;
            }

            if (!IsAnyBatchExistForPrinting(falconPrintStepStatus))
            {
                return null;
            }

            // PreAction runs the range check again when the command is executed, so a batch index
            // that has moved out of range by then is detected at that point.
            var printerConnectorCommand = new PrinterConnectorCommand
            {
                PreAction = () => IsAnyBatchLeft(falconPrintStepStatus),
                PostCommandDelay = 500
            };

            if (IsAnyBatchLeft(falconPrintStepStatus))
            {
                // BatchNumber picks the batch to send. Its commands are copied into an array, and
                // its expected read count becomes the read amount.
                var batch = falconPrintStepStatus.CommandResult.Batches[falconPrintStepStatus.BatchNumber];
                printerConnectorCommand.Buffer = batch.Commands.ToArray();
                printerConnectorCommand.ReadAmount = batch.ExpectedReadCount;
            }

            return printerConnectorCommand;
        }

        public IPrinterConnectorCommand BuildInformationCommand()
        {
            return new PrinterConnectorCommand
            {
                Buffer = falconNativeCommandService.PrinterInformationQuery(),
                ReadAmount = 1
            };
        }

        private static bool IsAnyBatchExistForPrinting(FalconPrintStepStatus falconPrintStepStatus)
        {
            // The range check comes first, so && short-circuiting means GetCurrentBatch is only
            // reached with a valid index.
            return IsAnyBatchLeft(falconPrintStepStatus) && !falconPrintStepStatus.GetCurrentBatch().IsAlreadySent;
        }

        private static bool IsAnyBatchLeft(FalconPrintStepStatus falconPrintStepStatus)
        {
            // Valid indices run from 0 to Count-1. With three batches, 0, 1 and 2 pass while -1
            // and 3 fail, and an empty list rejects every index.
            return falconPrintStepStatus.BatchNumber < falconPrintStepStatus.CommandResult.Batches.Count
                   && falconPrintStepStatus.BatchNumber > -1;
        }
    }
}
