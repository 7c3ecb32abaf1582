/*
 * Extends the thermo printing service contract with parsing of raw host-status response bytes into
 * HostStatus.
 */
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Responses;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public interface IZebraSeriesPrintingService : IThermoPrintingService
    {
        HostStatus ParseHostStatusResponse(byte[] response);
    }
}
