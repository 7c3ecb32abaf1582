/*
 * Builds device details for T800 and T1000 USB printers. A regular expression parses a device path
 * into an attachment name and a hexadecimal product code. Each supported, available device gets a
 * cached connector per path, which is connected and sent system, status and memory commands. The
 * responses are parsed into a T1000DeviceDetails object. A device whose system information reports
 * an unsupported data format yields null and is reported to a configured server. Disposal clears
 * all cached connectors.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using log4net;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.Builders;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.Models;
using Ralsalor.Printing.TSeriesDevices.T1000.Properties;
using Ralsalor.Printing.TSeriesDevices.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi.Builders;

namespace Ralsalor.Printing.TSeriesDevices.T1000.UsbApi.Builders;

internal class RalsalorDeviceDetailsBuilder : DeviceDetailsBuilder<IT1000PrinterConnector>, IRalsalorDeviceDetailsBuilder
{
    /// <summary>
    /// USB product codes in decimal. Product IDs arrive as hexadecimal text, so "1F" maps to 31 and
    /// "24" maps to 36.
    /// </summary>
    private const int T800ProductCode = 31;
    private const int T1000ProductCode = 36;

    private static readonly Regex UsbDeviceRegex = new Regex(Resources.UsbDeviceRegex, RegexOptions.IgnoreCase);
    private static readonly IDictionary<int, string> PrinterModels = new Dictionary<int, string>
    {
        { T800ProductCode, Resources.T800PrinterName },
        { T1000ProductCode, Resources.T1000PrinterName }
    };
    /// <summary>
    /// Maps a USB product code to the printer code stored on the device details.
    /// </summary>
    private static readonly IDictionary<int, int> PrinterModelsMatrix = new Dictionary<int, int>
    {
        { T800ProductCode, PrintersCodes.T800 },
        { T1000ProductCode, PrintersCodes.T1000 }
    };

    private readonly Func<IT1000PrinterConnector> _connectorFactory;
    /// <summary>
    /// Bit of the device status that must be set before a device is queried.
    /// </summary>
    private const int DeviceAvailableBit = 1;

    private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
    private readonly log4net.ILog _log;
    /// <summary>
    /// Upload keys already sent, so each unsupported device configuration is reported at most once
    /// per builder instance.
    /// </summary>
    private readonly IDictionary<string, bool> _errorsLog;
    private readonly Func<WebClient> _webClientFactory;
    private readonly IRegistryReader _registryReader;
    private readonly ITaskFactoryWrapper _taskFactoryWrapper;
    private readonly IPrinterConnectorCommandBuilder _commandBuilder;
    private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;
    protected bool disposed;

    protected sealed override IDictionary<string, IT1000PrinterConnector> Cache { get; set; }

    public RalsalorDeviceDetailsBuilder(
        Func<IT1000PrinterConnector> connectorFactory,
        IPrinterNativeCommandsService printerNativeCommandsService,
        log4net.ILog log,
        Func<WebClient> webClientFactory,
        IRegistryReader registryReader,
        ITaskFactoryWrapper taskFactoryWrapper,
        IT1000PrinterConnectorCommandBuilder commandBuilder,
        IApplicationSettingsWrapper applicationSettingsWrapper)
    {
        _connectorFactory = connectorFactory;
        _printerNativeCommandsService = printerNativeCommandsService;
        _log = log;
        _webClientFactory = webClientFactory;
        _registryReader = registryReader;
        _taskFactoryWrapper = taskFactoryWrapper;
        _commandBuilder = commandBuilder;
        _applicationSettingsWrapper = applicationSettingsWrapper;
        Cache = new Dictionary<string, IT1000PrinterConnector>();
        _errorsLog = new Dictionary<string, bool>();
    }

    #region IRalsalorDeviceDetailsBuilder Interface

    private static bool IsValidDeviceCode(int deviceCode)
    {
        return PrinterModels.ContainsKey(deviceCode);
    }

    /// <summary>
    /// Parses the product ID as hexadecimal with no prefix and accepts only the two known product
    /// codes; text that fails to parse returns false.
    /// </summary>
    public bool ValidateDeviceType(string productId)
    {
        int deviceCode;
        return int.TryParse(productId, NumberStyles.HexNumber, null, out deviceCode) && IsValidDeviceCode(deviceCode);
    }

    /// <summary>
    /// Returns a completed task with a null result when the path does not match, the code is
    /// unknown or the availability bit is clear. Otherwise it reuses or creates the connector for
    /// this path and queries it asynchronously. A faulted query logs a warning, disconnects the
    /// connector and yields null.
    /// </summary>
    public Task<IDeviceDetails> GetDeviceDetails(string devicePath, int deviceStatus, string userPrinterName)
    {
        string attachmentName;
        int deviceCode;
        var parsedDataMatch = UsbDeviceRegex.Match(devicePath);
        if (parsedDataMatch.Success)
        {
            deviceCode = int.Parse(
                parsedDataMatch.Groups[2].Value,
                NumberStyles.AllowHexSpecifier,
                CultureInfo.InvariantCulture);
            attachmentName = parsedDataMatch.Groups[1].Value;
        }
        else
        {
            return _taskFactoryWrapper.FromResult<IDeviceDetails>(null);
        }

        if (!IsValidDeviceCode(deviceCode) || (deviceStatus&DeviceAvailableBit) != DeviceAvailableBit)
        {
            return _taskFactoryWrapper.FromResult<IDeviceDetails>(null);
        }

        // Connectors are cached per device path and never removed here, so later calls for the
        // same path reuse one connector.
        if (!Cache.ContainsKey(devicePath))
        {
            var connectorToAdd = _connectorFactory.Invoke();
            connectorToAdd.SetInterfaceName(devicePath);
            Cache.Add(devicePath, connectorToAdd);
        }

        var connector = Cache[devicePath];
        if (!connector.IsConnected)
        {
            connector.Connect();
        }

        var commands = new List<IPrinterConnectorCommand>
        {
            _commandBuilder.BuildSystemInformationCommand(),
            _commandBuilder.BuildStatusInformationCommand(),
            _commandBuilder.BuildMemorySpaceInformationCommand()
        };
        // ParseDeviceDetails reads the responses by position: system information first, status
        // second and memory third.
        commands.RemoveAll(x => x == null);
        return _taskFactoryWrapper.CreateTaskContinuation<IDeviceDetails, IList<byte[]>>(connector.SendAndReadMulti(commands),
            task =>
            {
                if (task.IsFaulted)
                {
                    var exception = task.Exception?.InnerExceptions.LastOrDefault();
                    _log.WarnFormat(
                        CultureInfo.CurrentCulture,
                        Resources.ConnectionExceptionFormat,
                        exception?.Message,
                        exception?.InnerException?.Message);
                    if (connector.IsConnected)
                    {
                        connector.Disconnect();
                    }

                    return null;
                }

                return ParseDeviceDetails(task.Result, connector, deviceCode,
                    attachmentName,
                    devicePath, 
                    userPrinterName);
            });
    }

    #endregion

    /// <summary>
    /// Needs an IT1000PrinterConnector and a non-null response list. The system response must
    /// report the expected data format version in its country code field; otherwise the device is
    /// reported as unsupported and no details are returned. Missing status or memory responses only
    /// leave those parts null.
    /// </summary>
    private IDeviceDetails ParseDeviceDetails(IList<byte[]> commandResponses, IPrinterConnector connector, int deviceCode, 
        string attachment, string systemName, string userPrinterName)
    {
        var t1000Connector = connector as IT1000PrinterConnector;
        if (commandResponses == null || t1000Connector == null)
        {
            return null;
        }

        MemorySpaceInformation memoryInfo = null;
        var systemInfo = commandResponses.Count > 0 ? 
            _printerNativeCommandsService.ParseSystemInformation(commandResponses[0]) : 
            null;

        if (systemInfo?.CountryCode != Resources.CommandOutputDataFormatVersion)
        {
            LogUnsupportedDeviceError(_registryReader.MachineGuid, deviceCode, 
                attachment, string.Format(CultureInfo.InvariantCulture, Resources.DeviceSettingsFormat, 
                systemInfo?.DeviceCode, systemInfo?.CountryCode, systemInfo?.RomVersion));
            return null;
        }

        // Stores the device code read from the printer on the connector, which replaces its
        // initial value of -1.
        t1000Connector.DeviceCode = systemInfo.DeviceCode;

        var statusInfo = commandResponses.Count > 1
            ? _printerNativeCommandsService.ParseStatusInformation(commandResponses[1])
            : null;
        memoryInfo = commandResponses.Count > 2
            ? _printerNativeCommandsService.ParseMemorySpaceInformation(commandResponses[2])
            : null;
        // With a status response, the description is the model name formatted with a suffix;
        // without one, it is the bare model name.
        var description = statusInfo == null
            ? PrinterModels[deviceCode]
            : string.Format(CultureInfo.CurrentCulture, Resources.VersionDescriptionFormat, PrinterModels[deviceCode], Resources.CapitalC);
        // A print queue name passed by the caller takes precedence over the description.
        var name = userPrinterName ?? description;
        var printerCode = PrinterModelsMatrix[deviceCode];
        return new T1000DeviceDetails(systemName, printerCode, description, name, t1000Connector, memoryInfo);
    }

    /// <summary>
    /// Builds a key from all reported values and skips the upload if that key was already sent. The
    /// key is recorded only after UploadValues returns, so a failed upload is tried again on a
    /// later search. Only WebException is caught and logged; other exceptions propagate to the
    /// caller.
    /// </summary>
    private void LogUnsupportedDeviceError(string deviceId, int systemDeviceCode, string attachmentName, string deviceSettings)
    {
        var key = string.Format(
            CultureInfo.InvariantCulture,
            Resources.StatisticsDataKeyFormat,
            deviceId,
            systemDeviceCode,
            attachmentName,
            deviceSettings);
        if (_errorsLog.ContainsKey(key))
        {
            return;
        }

        try
        {
            using (var webClient = _webClientFactory.Invoke())
            {
                var nameValueCollection = new NameValueCollection
                {
                    [Resources.DeviceIdKey] = deviceId,
                    [Resources.DeviceCountryKey] = systemDeviceCode.ToString(),
                    [Resources.DeviceVersionKey] = attachmentName,
                    [Resources.KeyDeviceVersionKey] = deviceSettings
                };
                webClient.UploadValues(_applicationSettingsWrapper.PrinterServerUrl, Resources.Post, nameValueCollection);
                _errorsLog.Add(key, true);
            }
        }
        catch (WebException webException)
        {
            _log.Error(webException.Message);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Clears all cached connectors through the base class only on an explicit Dispose call; the
    /// disposed flag makes repeat calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        if (disposing)
        {
            ClearAllConnectors();
        }

        disposed = true;
    }
}
