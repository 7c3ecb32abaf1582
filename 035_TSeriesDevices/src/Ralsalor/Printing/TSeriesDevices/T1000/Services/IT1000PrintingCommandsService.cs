using Ralsalor.Printing.TSeriesDevices.Services;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services
{
    /// <summary>
    /// Print and template commands of the T800/T1000 models.
    /// </summary>
    public interface IT1000PrintingCommandsService : IPrintingCommandsService
    {
    }
}
