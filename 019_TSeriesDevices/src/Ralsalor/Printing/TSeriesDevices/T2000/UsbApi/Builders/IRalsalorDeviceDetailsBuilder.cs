/*
 * Contract for a disposable builder that checks whether a product ID matches its device type, then
 * asynchronously builds device details from a path, a status and a user printer name.
 */
using System;
using System.Threading.Tasks;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.TSeriesDevices.T2000.UsbApi.Builders
{
    public interface IRalsalorDeviceDetailsBuilder : IDisposable
    {
        bool ValidateDeviceType(string productId);

        Task<IDeviceDetails> GetDeviceDetails(string devicePath, int deviceStatus, string userPrinterName);
    }
}
