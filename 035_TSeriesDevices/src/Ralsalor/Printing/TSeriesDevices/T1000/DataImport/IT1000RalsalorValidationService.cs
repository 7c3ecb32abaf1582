using Ralsalor.Printing.TSeriesDevices.DataImport;

namespace Ralsalor.Printing.TSeriesDevices.T1000.DataImport
{
    /// <summary>
    /// Import validation with the font sizes of the T800/T1000 models.
    /// </summary>
    public interface IT1000RalsalorValidationService : IRalsalorValidationService
    {
    }
}
