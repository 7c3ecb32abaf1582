/*
 * Extends the generic connector command builder with one extra command, an extended status query
 * that takes an isInCache flag.
 */
using Ralsalor.Core;
using Ralsalor.Printing.GridReliant.Thermo.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IMkPrinterConnectorCommandBuilder : IPrinterConnectorCommandBuilder
    {
        IPrinterConnectorCommand BuildExtendedStatusCommand(bool isInCache);
    }
}
