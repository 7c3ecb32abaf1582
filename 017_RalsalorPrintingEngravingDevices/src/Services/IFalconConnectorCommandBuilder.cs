/*
 * Builds connector commands for status, settings, information and print batches. Only the batch
 * command depends on input, which is the current IPrintStepStatus.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconConnectorCommandBuilder
    {
        IPrinterConnectorCommand BuildStatusCommand();

        IPrinterConnectorCommand PrinterGrblSettingsCommand();

        IPrinterConnectorCommand BuildPrintBatchCommand(IPrintStepStatus stepStatus);

        IPrinterConnectorCommand BuildInformationCommand();
    }
}
