using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    /// <summary>
    /// Print bundles of the T800/T1000 models.
    /// </summary>
    public interface IT1000PrintBundleBuilder : IRalsalorPrintBundleBuilder
    {
    }
}
