using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T2000.DataImport
{
    /// <summary>
    /// The data import settings area checked with the T2000 rules.
    /// </summary>
    public interface IT2000RalsalorSettingsAreaViewModel : IRalsalorSettingsAreaViewModel
    {
    }
}
