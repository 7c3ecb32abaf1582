using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.Builders;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Model;
using Ralsalor.Printing.ZebraSeriesDevices.Responses;
using Ralsalor.Printing.ZebraSeriesDevices.Services;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Printing.ZebraSeriesDevices.Api.Builders
{
    /// <summary>
    /// Zebra device details builder.
    /// </summary>
    public class ZebraDeviceDetailsBuilder : DeviceDetailsBuilder<IZebraPrinterConnector>, IZebraDeviceDetailsBuilder
    {
        /// <summary>
        /// The regular expression.
        /// </summary>
        private static readonly Regex PrinterDefaultNameMoniker = new Regex(@"^[A-Z0-9]{4}(.)(.*)$", RegexOptions.IgnoreCase);

        private readonly IDictionary<string, HostInfo> _hostInfo;
        private readonly Func<string, IZebraPrinterConnector> _createConnector;
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly ILoggerFacade _logger;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IPrinterConnectorCommandBuilder _printerConnectorCommandBuilder;

        /// <summary>
        /// Gets TCPIP device path moniker y.
        /// </summary>
        private const string TcpIpDevicePathMonikerY = "0A5F";

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Ralsalor.Printing.ZebraSeriesDevices.Api.Builders.ZebraDeviceDetailsBuilder"/> class.
        /// </summary>
        /// <param name="createConnector">Printer connect constructor wrapper</param>
        /// <param name="printerNativeCommandsService">Printer native commands service</param>
        /// <param name="logger">Logger</param>
        /// <param name="taskFactoryWrapper">Task factory wrapper</param>
        /// <param name="printerConnectorCommandBuilder">Printer connector command builder (strategy)</param>
        public ZebraDeviceDetailsBuilder(Func<string, IZebraPrinterConnector> createConnector, IPrinterNativeCommandsService printerNativeCommandsService, ILoggerFacade logger, ITaskFactoryWrapper taskFactoryWrapper, IPrinterConnectorCommandBuilder printerConnectorCommandBuilder)
        {
            // Store logger.
            _logger = logger;

            // Store the create connector function.
            _createConnector = createConnector;

            // Store the printer native commands service.
            _printerNativeCommandsService = printerNativeCommandsService;

            // Store the task factory wrapper.
            _taskFactoryWrapper = taskFactoryWrapper;

            // Store the printer client command builder.
            _printerConnectorCommandBuilder = printerConnectorCommandBuilder;

            // Initialize collections.
            _hostInfo = new ConcurrentDictionary<string, HostInfo>();
        }

        #endregion

        #region DeviceDetailsBuilder implementation

        /// <summary>
        /// Gets or sets local cache.
        /// </summary>
        protected override IDictionary<string, IZebraPrinterConnector> Cache { get; set; } = new ConcurrentDictionary<string, IZebraPrinterConnector>();

        #endregion

        #region IZebraDeviceDetailsBuilder implementation

        /// <summary>
        /// Gets the device details.
        /// </summary>
        /// <returns>The device details.</returns>
        /// <param name="devicePath">Device path.</param>
        /// <param name="devicePort">Device port.</param>
        /// <param name="userPrinterName">User printer name.</param>
        public Task<IDeviceDetails> GetDeviceDetails(string devicePath, int devicePort, string userPrinterName)
        {
            // Check path against expected pattern.
            Match match = PrinterDefaultNameMoniker.Match(devicePath);
            // Logged before the TCPIP check so that rejected paths also show up in the debug log.
            _logger.Debug("Build device details for device path: " + devicePath);

            // Check the incoming device port as a way to break the flow.
            if (devicePort < 0 && (!match.Success || !match.Groups[1].Value.Equals(TcpIpDevicePathMonikerY, StringComparison.InvariantCultureIgnoreCase)))
            {
                // We only want to support TCPIP interfaces.
                return _taskFactoryWrapper.FromResult<IDeviceDetails>(null);
            }

            // Generate cache key.
            var cacheKey = string.Format(CultureInfo.CurrentCulture, "{0} - {1}", devicePath, devicePort);

            // Lookup connector.
            if (!Cache.ContainsKey(cacheKey))
            {
                // Create it.
                IZebraPrinterConnector connector = _createConnector(devicePort < 0 ? PrinterConnectorTypes.Usb : PrinterConnectorTypes.Network);
                // The connection data is set before the connector is cached, so other callers
                // never find a connector without a path.
                connector.SetConnectionData(devicePath, devicePort);
                // The check and the add are not atomic; two concurrent calls for a new key can
                // both reach this add.
                Cache.Add(cacheKey, connector);
            }

            // Lookup printer controller.
            IZebraPrinterConnector printerConnector = Cache[cacheKey];

            // Get the printer's host info.
            Task<HostInfo> hostInfoTask = GetHostInfo(printerConnector, cacheKey);

            // Continue with new task.
            return _taskFactoryWrapper.CreateTaskContinuation<IDeviceDetails, HostInfo>(hostInfoTask, t =>
            {
                // DEBUG only.
                if (!t.IsFaulted && t.Result != null)
                {
                    // Only logs; the same condition is checked again below to decide the return
                    // value.
                    _logger.Debug("Host info printer: " + t.Result.PrinterModel + " - SW: " + t.Result.SoftwareVersion);
                }

                // Check result.
                if (t.IsFaulted || t.Result == null)
                {
                    // A faulted or empty host info lookup produces no device details rather than
                    // an error.
                    return null;
                }

                // Construct object.
                return new ZebraDeviceDetails(devicePath, devicePort, t.Result.PrinterModel, userPrinterName ?? t.Result.PrinterModel, PrintersCodes.Zebra, printerConnector, t.Result.DotsPerMm);
            });
        }

        #endregion

        /// <summary>
        /// Gets the host info
        /// </summary>
        /// <param name="printerConnector">Printer connector</param>
        /// <param name="cacheKey">Printer connector cache key</param>
        private Task<HostInfo> GetHostInfo(IZebraPrinterConnector printerConnector, string cacheKey)
        {
            // Get the printers' host info.
            Task<HostInfo> hostInfoTask = GetHostInfoInternal(printerConnector, cacheKey);

            // Continue with new task.
            return _taskFactoryWrapper.CreateTaskContinuation(hostInfoTask, t =>
            {
                // Check result.
                if (t.IsFaulted || t.IsCanceled)
                {
                    // Faults and cancellations become a null result, so the continuation that
                    // builds the details never sees an exception.
                    return null;
                }

                // Check to access cached result
                if (t.Result == null && _hostInfo.ContainsKey(cacheKey))
                {
                    // A null result falls back to host info cached earlier for this key, such as
                    // when a stray packet was ignored.
                    return _hostInfo[cacheKey];
                }

                // Return the result.
                return t.Result;
            });
        }

        /// <summary>
        /// Gets the host info.
        /// </summary>
        /// <param name="printerConnector">Printer connector</param>
        /// <param name="cacheKey">Printer connector cache key</param>
        private Task<HostInfo> GetHostInfoInternal(IZebraPrinterConnector printerConnector, string cacheKey)
        {
            // Get the printer's host info.
            IPrinterConnectorCommand hostInfoCommand = _printerConnectorCommandBuilder.BuildFirmwareVersionInfoCommand();
            // The command is built before the cache check, even on a cache hit where it is never
            // sent.
            List<IPrinterConnectorCommand> commands = new List<IPrinterConnectorCommand>()
                {
                    hostInfoCommand
                };

            // Check local cache.
            if (_hostInfo.ContainsKey(cacheKey))
            {
                // Return the cached value.
                return _taskFactoryWrapper.FromResult(_hostInfo[cacheKey]);
            }

            // Continue with task.
            return _taskFactoryWrapper.CreateTaskContinuation(printerConnector.SendAndReadMulti(commands), t => GetHostInfoInternalCompleted(printerConnector, cacheKey, t));
        }

        /// <summary>
        /// Sets the host info.
        /// </summary>
        /// <param name="printerConnector">Printer connector controller</param>
        /// <param name="cacheKey">Printer connector cache key</param>
        /// <param name="t">Asynchronous operation</param>
        private HostInfo GetHostInfoInternalCompleted(IPrinterConnector printerConnector, string cacheKey, Task<IList<byte[]>> t)
        {
            // Check task status.
            // ReSharper disable once InvertIf
            if (t.IsFaulted)
            {
                // Only the last inner exception decides how the fault is handled.
                Exception lastException = t.Exception?.InnerExceptions.LastOrDefault();
                if (lastException is ApiPendingException)
                {
                    // Totals bytes didn't fall in range. This could be a lingering host status packet
                    // so ignore quietly.
                    return null;
                }

                // Check the printer's connected status
                if (!printerConnector.IsConnected)
                {
                    // A printer that is already disconnected keeps its cached host info so later
                    // lookups can still use it.
                    return null;
                }

                // Printer is connected, but unable to communicate. So, disconnect silently.
                printerConnector.Disconnect();

                // Clear host info
                // ReSharper disable once InvertIf
                if (_hostInfo.ContainsKey(cacheKey))
                {
                    // Cached host info is dropped after a forced disconnect so that the next
                    // lookup asks the printer again.
                    _hostInfo.Remove(cacheKey);
                }

                return null;
            }

            // Check result.
            if (t.Result == null || _hostInfo.ContainsKey(cacheKey))
            {
                // If another call has already cached host info for this key, this call returns
                // null and the caller falls back to that cached value.
                return null;
            }

            // Parse the host info.
            HostInfo hostInfo = _printerNativeCommandsService.ParseHostInfoResponse(t.Result[0]);
            if (hostInfo != null)
            {
                // Only successfully parsed replies are cached; a null parse leaves the cache
                // unchanged so the next call retries.
                _hostInfo.Add(cacheKey, hostInfo);
            }

            return hostInfo;
        }
        #region IDisposable implementation

        /// <summary>
        /// Gets or sets a value indicating whether Disposed.
        /// </summary>
        protected bool Disposed;

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern.
        /// </summary>
        /// <param name="disposing">Disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls to Dispose do nothing after the first.
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Connectors are cleared only when disposing from code, not from a finalizer.
                ClearAllConnectors();
            }

            Disposed = true;
        }
        #endregion
    }
}
