namespace Ralsalor.Printing.TSeriesDevices.UsbApi.Builders
{
    using Ralsalor.Core.Printing;
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Builds an <see cref="IDeviceDetails"/> object.
    /// </summary>
    public interface IRalsalorDeviceDetailsBuilder : IDisposable
    {
        /// <summary>
        /// Verifies whether the specified printer product Id is Ralsalor-specific
        /// </summary>
        /// <param name="productId">Printer's product ID</param>
        /// <returns>True when the printer product Id is Ralsalor specific</returns>
        bool ValidateDeviceType(string productId);

        /// <summary>
        /// Builds an <see cref="T:Ralsalor.Core.Printing.IDeviceDetails"/> asynchronously from the specified printer's device path and status.
        /// </summary>
        /// <param name="devicePath">The device path.</param>
        /// <param name="deviceStatus">The device status.</param>
        /// <param name="userPrinterName">The preferred printer name.</param>
        /// <returns>The ralsalor device details instance.</returns>
        Task<IDeviceDetails> GetDeviceDetails(string devicePath, int deviceStatus, string userPrinterName);
    }
}
