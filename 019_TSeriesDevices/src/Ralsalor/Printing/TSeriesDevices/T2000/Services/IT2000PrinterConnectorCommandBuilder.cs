using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    /// <summary>
    /// Builds the T2000 connector commands (system information, STS status, memory, batches).
    /// </summary>
    public interface IT2000PrinterConnectorCommandBuilder : IPrinterConnectorCommandBuilder
    {
    }
}
