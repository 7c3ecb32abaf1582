using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    /// <summary>
    /// The T-series printing service of the T800/T1000 models.
    /// </summary>
    public interface IT1000PrintingService : ITSeriesPrintingService
    {
    }
}
