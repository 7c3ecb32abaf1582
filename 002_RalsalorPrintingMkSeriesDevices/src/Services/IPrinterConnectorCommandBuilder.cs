/*
 * Declares builders for printer connector commands: status, extended status with a cache flag,
 * firmware version, and a print batch built from a step status.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPrinterConnectorCommandBuilder
    {
        IPrinterConnectorCommand BuildStatusCommand();
        IPrinterConnectorCommand BuildPrintBatchCommand(IPrintStepStatus stepStatus);
        IPrinterConnectorCommand BuildExtendedStatusCommand(bool isInCache);
        IPrinterConnectorCommand BuildFirmwareVersionInfoCommand();
    }
}
