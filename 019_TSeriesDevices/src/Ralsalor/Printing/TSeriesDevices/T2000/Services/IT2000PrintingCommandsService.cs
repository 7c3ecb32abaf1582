using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    /// <summary>
    /// Template, line data and print commands of the T2000.
    /// </summary>
    public interface IT2000PrintingCommandsService : IPrintingCommandsService
    {
    }
}
