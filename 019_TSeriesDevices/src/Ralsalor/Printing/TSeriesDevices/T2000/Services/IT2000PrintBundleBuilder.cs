using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    /// <summary>
    /// Splits markers into print bundles with the T2000 copies limit.
    /// </summary>
    public interface IT2000PrintBundleBuilder : IRalsalorPrintBundleBuilder
    {
    }
}
