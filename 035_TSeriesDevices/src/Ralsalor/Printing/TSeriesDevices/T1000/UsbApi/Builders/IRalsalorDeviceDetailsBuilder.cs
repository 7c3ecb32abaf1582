using Ralsalor.Core.Printing;
using System;
using System.Threading.Tasks;

namespace Ralsalor.Printing.TSeriesDevices.T1000.UsbApi.Builders
{
    /// <summary>
    ///     An interface to build device details for T1000 printers.
    /// </summary>
    public interface IRalsalorDeviceDetailsBuilder : IDisposable
    {
        /// <summary>
        ///     Validates the product id to determine if the device is eligible for 1000 printers.
        /// </summary>
        /// <param name="productId">Product id of the device.</param>
        /// <returns>True if the device is t-series. False otherwise.</returns>
        bool ValidateDeviceType(string productId);

        /// <summary>
        ///     Gets the device details
        /// </summary>
        /// <param name="devicePath">Device path</param>
        /// <param name="deviceStatus">Status of the device if any.</param>
        /// <param name="userPrinterName">Name associated with the device if any.</param>
        /// <returns>Device details toour device item</returns>
        Task<IDeviceDetails> GetDeviceDetails(string devicePath, int deviceStatus, string userPrinterName);
    }
}
