/*
 * Asks an MK printer for its firmware version and turns the answer into device details. A
 * connector is made once per path and port from the connector factory, kept in Cache, and reused
 * by later queries of the same device. The firmware command is sent through it, and the
 * continuation parses the first reply. An empty or failed exchange disconnects the connector and
 * yields null, and so does a reply the parser rejects. Dispose hands the cached connectors to the
 * base ClearAllConnectors once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Builders;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Responses;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Api.Builders
{
    /// <summary>
    /// Builds the details of an MK printer from its firmware answer, keeping one connector per path
    /// and port: a negative port means a USB device path, any other a network host.
    /// </summary>
    public class MkDeviceDetailsBuilder : DeviceDetailsBuilder<IMkPrinterConnector>, IMkDeviceDetailsBuilder
    {
        /// <summary>
        /// The MK printers print at 300 dpi.
        /// </summary>
        private const int DotsPerMillimeter = 12;

        /// <summary>
        /// Searched for anywhere in the firmware description, ignoring case, so "mk10 dh" and
        /// "MK10DH" both count as the double-head model.
        /// </summary>
        private const string DoubleHeadModelMark = "DH";

        /// <summary>
        /// Turns a driver key from MkConstants.Driver into a connector.
        /// </summary>
        private readonly Func<string, IMkPrinterConnector> _createConnector;
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IMkPrinterConnectorCommandBuilder _printerConnectorCommandBuilder;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private bool _disposed;

        public MkDeviceDetailsBuilder(Func<string, IMkPrinterConnector> createConnector, IPrinterNativeCommandsService printerNativeCommandsService,
            IMkPrinterConnectorCommandBuilder printerConnectorCommandBuilder, ITaskFactoryWrapper taskFactoryWrapper)
        {
            _createConnector = createConnector;
            _printerNativeCommandsService = printerNativeCommandsService;
            _printerConnectorCommandBuilder = printerConnectorCommandBuilder;
            _taskFactoryWrapper = taskFactoryWrapper;
        }

        /// <summary>
        /// Keyed by "path - port". For path "lab" and port -1 the key is "lab - -1", so the sign of
        /// the port is part of the key.
        /// </summary>
        protected override IDictionary<string, IMkPrinterConnector> Cache { get; set; } = new ConcurrentDictionary<string, IMkPrinterConnector>();

        /// <summary>
        /// The task's result is null when the printer does not answer the firmware query or the
        /// answer is not an MK firmware text.
        /// </summary>
        public Task<IDeviceDetails> GetDeviceDetails(string devicePath, int devicePort, string userPrinterName)
        {
            var cacheKey = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", devicePath, devicePort);
            if (!Cache.TryGetValue(cacheKey, out var connector))
            {
                // Port -1 or any other negative port picks the USB driver; 0 and above pick the
                // network driver.
                connector = _createConnector(devicePort < 0 ? MkConstants.Driver.Usb : MkConstants.Driver.Network);
                connector.SetConnectionData(devicePath, devicePort);
                Cache[cacheKey] = connector;
            }

            var commands = new List<IPrinterConnectorCommand> { _printerConnectorCommandBuilder.BuildFirmwareVersionInfoCommand() };
            return _taskFactoryWrapper.CreateTaskContinuation<IDeviceDetails, IList<byte[]>>(connector.SendAndReadMulti(commands), task =>
            {
                // IsFaulted is tested first because reading Result of a faulted task throws
                // instead of returning.
                if (task.IsFaulted || task.Result == null || task.Result.Count == 0)
                {
                    // A printer that cannot be talked to is disconnected, so the next search
                    // connects anew.
                    if (connector.IsConnected)
                    {
                        connector.Disconnect();
                    }

                    return null;
                }

                FirmwareVersionInfo firmware;
                try
                {
                    // Only the first reply is parsed; any further replies are ignored.
                    firmware = _printerNativeCommandsService.ParseFirmwareVersionResponse(task.Result[0]);
                }
                catch (ApiException)
                {
                    // A rejected reply leaves the connector connected and cached.
                    return null;
                }

                var deviceId = firmware.Description.IndexOf(DoubleHeadModelMark, StringComparison.OrdinalIgnoreCase) >= 0
                    ? PrintersCodes.Mk10Dh
                    : PrintersCodes.Mk10;
                // The trimmed description is the model name and, when userPrinterName is null, the
                // printer name too.
                var modelName = firmware.Description.Trim();
                return new MkDeviceDetails(devicePath, devicePort, modelName, userPrinterName ?? modelName, deviceId, connector, DotsPerMillimeter);
            });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the connectors are cleared at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                ClearAllConnectors();
            }

            _disposed = true;
        }
    }
}
