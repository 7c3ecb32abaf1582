using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T2000.DataImport
{
    /// <summary>
    /// Validates imported data against the T2000 font sizes.
    /// </summary>
    public interface IT2000RalsalorValidationService : IRalsalorValidationService
    {
    }
}
