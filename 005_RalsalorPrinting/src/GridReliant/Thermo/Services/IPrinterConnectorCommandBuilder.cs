/*
 * Declares factories for printer connector commands: a status query, a firmware version query, and
 * a print batch built from a step status.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public interface IPrinterConnectorCommandBuilder
    {
        IPrinterConnectorCommand BuildStatusCommand();
        IPrinterConnectorCommand BuildPrintBatchCommand(IPrintStepStatus stepStatus);
        IPrinterConnectorCommand BuildFirmwareVersionInfoCommand();
    }
}
