using System;
using System.Threading.Tasks;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.ZebraSeriesDevices.Api.Builders
{
    /// <summary>
    /// Represents builder for building ZebraDeviceDetails.
    /// </summary>
    public interface IZebraDeviceDetailsBuilder : IDisposable
    {
        /// <summary>
        /// Gets the device details.
        /// </summary>
        /// <param name="devicePath">The path of printer in the System.</param>
        /// <param name="devicePort">The port of device.</param>
        /// <param name="userPrinterName">The desired name for printer.</param>
        /// <returns>Device details.</returns>
        Task<IDeviceDetails> GetDeviceDetails(string devicePath, int devicePort, string userPrinterName);
    }
}
