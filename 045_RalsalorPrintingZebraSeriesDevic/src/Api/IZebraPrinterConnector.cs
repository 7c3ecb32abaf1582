using System;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.ZebraSeriesDevices.Api
{
    /// <summary>
    /// A contract describing zebra printer connector.
    /// </summary>
    public interface IZebraPrinterConnector : IPrinterConnector, IDisposable
    {
        /// <summary>
        /// Sets connection data for opening communication with the printer.
        /// </summary>
        /// <param name="devicePath">The path of printer in System.</param>
        /// <param name="devicePort">The port of printer.</param>
        void SetConnectionData(string devicePath, int devicePort);
    }
}
