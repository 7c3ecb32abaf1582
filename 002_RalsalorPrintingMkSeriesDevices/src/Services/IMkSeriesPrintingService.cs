/*
 * Adds parsing of a raw byte response into a PrinterStatus on top of the thermo printing service
 * contract.
 */
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Responses;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IMkSeriesPrintingService : IThermoPrintingService
    {
        PrinterStatus ParsePrinterStatusResponse(byte[] response);
    }
}
