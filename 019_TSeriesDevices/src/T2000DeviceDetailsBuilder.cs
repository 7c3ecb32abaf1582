using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using log4net;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printing.Builders;
using Ralsalor.Printing.TSeriesDevices;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T2000;
using Ralsalor.Printing.TSeriesDevices.T2000.Models;
using Ralsalor.Printing.TSeriesDevices.T2000.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi;
using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi.Builders;

namespace Ralsalor.Printing.TSeriesDevices.T2000.UsbApi.Builders;

/// <summary>
/// The norbeza marking printer factory.
/// </summary>
/// <seealso cref="Ralsalor.Printing.Builders.DeviceDetailsBuilder{IT2000PrinterConnector}"/>
/// <seealso cref="IRalsalorDeviceDetailsBuilder"/>
internal class T2000DeviceDetailsBuilder : DeviceDetailsBuilder<IT2000PrinterConnector>, IRalsalorDeviceDetailsBuilder
{
    /// <summary>
    /// Group 1 is the product id, group 2 the serial (the text between "#" and the class guid in
    /// braces). The vendor id is fixed in the pattern.
    /// </summary>
    private static readonly Regex UsbPathRegex = new Regex(@"\\\\\?\\usb#vid_10ae&pid_(.*?)#(.*?)#{(?:\d|\w|-)*}", RegexOptions.IgnoreCase);
    private static readonly IDictionary<int, string> DeviceNames = new Dictionary<int, string> { { 24578, "Маркер-2000TSB" } };
    /// <summary>
    /// Every key in DeviceNames needs an entry here too, because CreateDeviceDetails looks up both
    /// by the same pid without checking.
    /// </summary>
    private static readonly IDictionary<int, int> DeviceIds = new Dictionary<int, int> { { 24578, PrintersCodes.T2000 } };

    private readonly Func<IT2000PrinterConnector> _printerWrapperFactoryMethod;
    private const Int32 VendorNorbezaLimbus = 1;
    private const String PidT2000Limbus = "0ab3";
    private const String PidT2000Dranobex = "6002";

    private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
    private IDictionary<string, IT2000PrinterConnector> _printersCache;
    private readonly ILog _log;
    /// <summary>
    /// Cashed notifications to server, to prevene data spaming
    /// </summary>
    private readonly IDictionary<string, bool> _notificationCache;
    private readonly Func<IWebClientWrapper> _webClientFactory;
    private readonly IRegistryReader _registryReader;
    private readonly ITaskFactoryWrapper _taskFactoryWrapper;
    private readonly IPrinterConnectorCommandBuilder _connectorCommandBuilder;
    private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;
    protected bool disposed;

    protected sealed override IDictionary<string, IT2000PrinterConnector> Cache
    {
        get { return _printersCache; }
        set { _printersCache = value; }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T2000DeviceDetailsBuilder"/> class.
    /// </summary>
    /// <param name="printerWrapperFactoryMethod">The printer wrapper factory method.</param>
    /// <param name="printerNativeCommandsService">The printer native commands service.</param>
    /// <param name="log">The application log.</param>
    /// <param name="webClientFactory">The web client factory.</param>
    /// <param name="registryReader">The registry reader.</param>
    /// <param name="taskFactoryWrapper">The task factory wrapper.</param>
    /// <param name="connectorCommandBuilder">The connector command builder.</param>
    /// <param name="applicationSettingsWrapper">The application settings wrapper.</param>
    public T2000DeviceDetailsBuilder(Func<IT2000PrinterConnector> printerWrapperFactoryMethod, IPrinterNativeCommandsService printerNativeCommandsService, ILog log, Func<IWebClientWrapper> webClientFactory, IRegistryReader registryReader, ITaskFactoryWrapper taskFactoryWrapper, IT2000PrinterConnectorCommandBuilder connectorCommandBuilder, IApplicationSettingsWrapper applicationSettingsWrapper)
    {
        _printerWrapperFactoryMethod = printerWrapperFactoryMethod;
        _printerNativeCommandsService = printerNativeCommandsService;
        _log = log;
        _webClientFactory = webClientFactory;
        _registryReader = registryReader;
        _taskFactoryWrapper = taskFactoryWrapper;
        _connectorCommandBuilder = connectorCommandBuilder;
        _applicationSettingsWrapper = applicationSettingsWrapper;
        Cache = new Dictionary<string, IT2000PrinterConnector>();
        _notificationCache = new Dictionary<string, bool>();
    }

    /// <summary>
    /// Validates the device pid.
    /// </summary>
    /// <param name="pid">The device pid.</param>
    /// <returns></returns>
    private static Boolean ValidateDevicePid(Int32 pid)
    {
        return DeviceNames.ContainsKey(pid);
    }

    public bool ValidateDeviceType(string productId)
    {
        // The product id is read as hex text, so a value that is not hex just fails validation
        // instead of throwing.
        return Int32.TryParse(productId, NumberStyles.HexNumber, null, out var pid) && ValidateDevicePid(pid);
    }

    /// <summary>
    /// Gets the device details.
    /// </summary>
    /// <param name="devicePath">The device path.</param>
    /// <param name="deviceStatus">The device status.</param>
    /// <param name="userPrinterName">Custom name of the device.</param>
    /// <returns></returns>
    public Task<IDeviceDetails> GetDeviceDetails(string devicePath, int deviceStatus, string userPrinterName)
    {
        var match = UsbPathRegex.Match(devicePath);
        int productId;
        string pathPrefix;
        if (match.Success)
        {
            // This parse throws on text that is not hex; the pid check follows the parse, so it
            // cannot catch such text.
            productId = int.Parse(match.Groups[1].Value, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            pathPrefix = match.Groups[2].Value;
        }
        else
        {
            return _taskFactoryWrapper.FromResult<IDeviceDetails>(null);
        }

        // Bit 0 of deviceStatus marks the device as available. Unknown pids and unavailable
        // devices give a completed task with a null result rather than a failure.
        if (!ValidateDevicePid(productId) || (deviceStatus & 1) != 1) // Устройство доступно
        {
            return _taskFactoryWrapper.FromResult<IDeviceDetails>(null);
        }

        // One connector is kept per device path and reused on later searches, so its DeviceCode
        // and RomVersion are remembered between searches.
        if (!Cache.ContainsKey(devicePath))
        {
            var newConnector = _printerWrapperFactoryMethod();
            newConnector.SetInterfaceName(devicePath);
            Cache.Add(devicePath, newConnector);
        }

        var connector = Cache[devicePath];
        if (!connector.IsConnected)
        {
            connector.Connect();
        }

        var cmds = new List<IPrinterConnectorCommand>();
        // System information is requested only while the device code is still unknown (below
        // zero). Once it has been read, later queries send just the status and memory commands, so
        // the response indexes shift.
        if (connector != null && connector.DeviceCode < 0)
        {
            cmds.Add(_connectorCommandBuilder.BuildSystemInformationCommand());
        }

        cmds.Add(_connectorCommandBuilder.BuildStatusInformationCommand());
        cmds.Add(_connectorCommandBuilder.BuildMemorySpaceInformationCommand());
        cmds.RemoveAll(x => x == null);
        return _taskFactoryWrapper.CreateTaskContinuation(connector.SendAndReadMulti(cmds), t =>
        {
            if (t.IsFaulted)
            {
                // A failed query disconnects the connector, so the next search reconnects it.
                _log.WarnFormat(CultureInfo.CurrentCulture, DataTypeConverterResource.RalsalorDeviceDetailsBuilder_DeviceRequestFailedWithExceptionWithMessageAndInnerMessage, t.Exception?.InnerExceptions.LastOrDefault()?.Message, t.Exception?.InnerExceptions.LastOrDefault()?.InnerException?.Message);
                if (connector.IsConnected)
                {
                    connector.Disconnect();
                }
                return null;
            }

            return CreateDeviceDetails(t.Result, connector, productId, pathPrefix, devicePath, userPrinterName);
        });
    }

    /// <summary>
    /// Creates device details. If device is "Norbeza Core" or something else unknown return null.
    /// </summary>
    /// <param name="deviceInfo">The device information.</param>
    /// <param name="printer"></param>
    /// <param name="pid">The pid.</param>
    /// <param name="serial">The serial.</param>
    /// <param name="usbPath">The usb path.</param>
    /// <param name="userPrinterName"></param>
    /// <returns></returns>
    private IDeviceDetails CreateDeviceDetails(IList<byte[]> deviceInfo, IPrinterConnector printer, int pid, string serial, string usbPath, string userPrinterName)
    {
        if (deviceInfo == null || !(printer is IT2000PrinterConnector internalPrinter))
        {
            return null;
        }

        var responsesCount = 0;
        SystemInformation systemInformation = null;
        // responsesCount follows the shift in response order. Status is at index 0 or 1 depending
        // on whether system information was requested.
        if (internalPrinter.DeviceCode < 0)
        {
            systemInformation = deviceInfo.Count > 0 ? _printerNativeCommandsService.ParseSystemInformation(deviceInfo[responsesCount]) : null;
            // A device built for another region, or one whose system information is missing, is
            // reported to the server and left out of the list. Its device code stays unknown, so
            // the check is repeated on every search.
            if (systemInformation?.CountryCode != Constants.RomCountryCode)
            {
                var limbusPartNumber = _registryReader.MachineGuid;
                ReportUnknownDeviceCountry(limbusPartNumber, pid, serial, string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};", systemInformation?.DeviceCode, systemInformation?.CountryCode, systemInformation?.RomVersion));
                return null;
            }

            // The device code is stored only after the region check passes; from then on the
            // connector skips the system information request.
            internalPrinter.RomVersion = systemInformation.RomVersion;
            internalPrinter.DeviceCode = systemInformation.DeviceCode;
            responsesCount++;
        }

        var statusInformation = deviceInfo.Count > responsesCount ? _printerNativeCommandsService.ParseStatusInformation(deviceInfo[responsesCount]) : null;
        responsesCount++;
        var memorySpaceInformation = deviceInfo.Count > responsesCount ? _printerNativeCommandsService.ParseMemorySpaceInformation(deviceInfo[responsesCount]) : null;

        // The offline wording is applied when the status is missing, and the plain name when it is
        // present.
        var deviceName = statusInformation != null ? DeviceNames[pid] : String.Format(CultureInfo.CurrentCulture, DataTypeConverterResource.RalsalorDeviceDetailsBuilder_DeviceOffline, DeviceNames[pid]);
        var userPrinterNameFinal = userPrinterName ?? deviceName;
        var deviceId = DeviceIds[pid];
        return new T2000DeviceDetails(usbPath, deviceId, deviceName, userPrinterNameFinal, internalPrinter, memorySpaceInformation);
    }

    /// <summary>
    /// Sends notification to server, if device isn't match to selected in server panel code <see cref="Constants.RomCountryCode"/>
    /// </summary>
    /// <param name="limbusPartNumber"></param>
    /// <param name="deviceType"></param>
    /// <param name="serialNumber"></param>
    /// <param name="baseName"></param>
    private void ReportUnknownDeviceCountry(string limbusPartNumber, int deviceType, string serialNumber, string baseName)
    {
        // The key combines all reported fields, so each distinct device and firmware combination
        // is posted at most once per builder instance.
        var key = string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}-{3}", limbusPartNumber, deviceType, serialNumber, baseName);
        if (_notificationCache.ContainsKey(key))
        {
            return;
        }

        try
        {
            using (var webClient = _webClientFactory())
            {
                var values = new NameValueCollection
                {
                    ["LimbusPartNumber"] = limbusPartNumber,
                    ["DeviceType"] = deviceType.ToString(),
                    ["SerialNumber"] = serialNumber,
                    ["BaseName"] = baseName
                };

                webClient.PostValues(_applicationSettingsWrapper.PrinterServerUrl, values);
                // A key is cached only after a successful post, so a failed post is retried on the
                // next search.
                _notificationCache.Add(key, true);
            }
        }
        catch (WebException e)
        {
            _log.Error(e.Message);
        }
    }

    #region IDispose
    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Called when disposing object.
    /// </summary>
    /// <param name="disposing">Specifies whether managed resources should be disposed.</param>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        if (disposing)
        {
            // Clearing the connectors releases the cached per-path connections.
            ClearAllConnectors();
        }

        disposed = true;
    }
    #endregion
}
