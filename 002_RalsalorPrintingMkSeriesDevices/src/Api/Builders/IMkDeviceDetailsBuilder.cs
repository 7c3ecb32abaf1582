/*
 * Contract for a disposable builder that returns a Task yielding device details for a device path,
 * a port and a userPrinterName.
 */
using Ralsalor.Core.Printing;
using System;
using System.Threading.Tasks;

namespace Ralsalor.Printing.MkSeriesDevices.Api.Builders
{
    public interface IMkDeviceDetailsBuilder : IDisposable
    {
        Task<IDeviceDetails> GetDeviceDetails(
          string devicePath,
          int devicePort,
          string userPrinterName);
    }
}
