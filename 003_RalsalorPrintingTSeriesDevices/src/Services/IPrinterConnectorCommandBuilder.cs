/*
 * Contract producing printer connector commands: five take no input, and the print batch command
 * is built from the current print step status.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public interface IPrinterConnectorCommandBuilder
    {
        IPrinterConnectorCommand BuildSystemInformationCommand();
        IPrinterConnectorCommand BuildStatusInformationCommand();
        IPrinterConnectorCommand BuildMemorySpaceInformationCommand();
        IPrinterConnectorCommand BuildStatusCommand();
        IPrinterConnectorCommand BuildErrorCommand();
        IPrinterConnectorCommand BuildPrintBatchCommand(IPrintStepStatus stepStatus);

    }
}
