using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    /// <summary>
    /// The T-series printing service bound to the T2000 commands, builders and settings.
    /// </summary>
    public interface IT2000PrintingService : ITSeriesPrintingService
    {
    }
}
