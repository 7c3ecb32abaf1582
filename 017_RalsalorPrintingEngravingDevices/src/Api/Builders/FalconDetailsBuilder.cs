/*
 * Builds device details for a laser on a serial port, identified by device path and port.
 * Concurrent requests for the same id share one in-flight task, and one connector per id is kept
 * in Cache and reused across calls. Each request opens the connector if needed, sends the
 * information command, parses the reply and checks authorization for the reported device id. It
 * then queries the device again to confirm that id before caching the parsed information and
 * returning details. A rejection disconnects the connector, blocks its automatic reconnect, drops
 * it from the caches and publishes a DeviceInvalidatedEvent; a missing reply can still yield
 * details from earlier cached information.
 */
namespace Ralsalor.Printing.EngravingDevices.Api.Builders;

#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Model;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Builders;
using Ralsalor.Printing.Events;
using Properties;
using Services;

#endregion

public class FalconDetailsBuilder : DeviceDetailsBuilder<IFalconConnector>, IFalconDetailsBuilder
{
    #region Fields

    private const string DefaultPrinterName = "FS-10";
    private const string TestedDriverVersion = "FS-10";
    private readonly Func<IFalconConnector> createConnector;
    private readonly IFalconConnectorCommandBuilder falconConnectorCommandBuilder;
    private readonly ITaskFactoryWrapper taskFactoryWrapper;
    private readonly ILoggerFacade logger;
    private readonly IRegistryReader registryReader;
    private readonly IFalconResponseParser falconResponseParser;
    private readonly IDeviceAuthorizationService deviceAuthorizationService;
    private readonly IEventAggregator eventAggregator;
    /// <summary>
    /// Guards both dictionaries below and Cache; GetDeviceDetailsFromDevice touches Cache without
    /// its own lock because GetDeviceDetails calls it while already holding this one.
    /// </summary>
    private readonly object detailsCacheLocker = new object();
    /// <summary>
    /// Holds one in-flight details task per id; an entry is removed when its task completes, so a
    /// later call starts a fresh query.
    /// </summary>
    private readonly IDictionary<string, Task<IDeviceDetails>> detailsTaskCache = new Dictionary<string, Task<IDeviceDetails>>();
    /// <summary>
    /// Holds the last information that passed validation for the connector currently cached under
    /// the same id; it is used to answer when the device sends no reply.
    /// </summary>
    private readonly IDictionary<string, FalconDeviceInformation> detailsInformationCache = new Dictionary<string, FalconDeviceInformation>();
    private IDictionary<string, IFalconConnector> cache;

    #endregion

    #region Constructors

    public FalconDetailsBuilder(
        Func<IFalconConnector> createConnector,
        ILoggerFacade logger,
        IRegistryReader registryReader,
        IFalconConnectorCommandBuilder falconConnectorCommandBuilder,
        ITaskFactoryWrapper taskFactoryWrapper,
        IFalconResponseParser falconResponseParser,
        IDeviceAuthorizationService deviceAuthorizationService,
        IEventAggregator eventAggregator)
    {
        this.createConnector = createConnector;
        this.logger = logger;
        this.registryReader = registryReader;
        this.falconConnectorCommandBuilder = falconConnectorCommandBuilder;
        this.taskFactoryWrapper = taskFactoryWrapper;
        this.falconResponseParser = falconResponseParser;
        this.deviceAuthorizationService = deviceAuthorizationService ?? throw new ArgumentNullException(nameof(deviceAuthorizationService));
        this.eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));

        Cache = new Dictionary<string, IFalconConnector>();
    }

    #endregion

    #region Overrides of DeviceDetailsBuilder

    protected sealed override IDictionary<string, IFalconConnector> Cache { get => cache; set => cache = value; }

    #endregion

    #region Methods

    public Task<IDeviceDetails> GetDeviceDetails(string devicePath, int devicePort, string userPrinterName)
    {
        try
        {
            logger.Debug(Resources.GettingDetailsFrom + devicePath);

            // This key is used by all three caches and is built from both path and port, so the
            // same path on another port gets its own connector and task.
            var id = string.Format(CultureInfo.CurrentCulture, FormattableStrings.DeviceId, devicePath, devicePort);
            // The connector's port name is read from the Device Parameters key under the device's
            // registry path, with null as the default.
            var portKey = $@"{FormattableStrings.RegistryPath}{devicePath}{@"\Device Parameters"}";
            var portName = registryReader.GetRegistryValue(portKey, "PortName", null);
            // The display name is the fixed prefix plus the port name, the same form
            // FalconConnector.Name returns.
            var displayName = "Podporovaný laser" + $" ({portName})";
            Task<IDeviceDetails> detailsTask;

            lock (detailsCacheLocker)
            {
                // Reuse work already in progress for this laser. Otherwise concurrent UI/startup
                // operations can create several ports and command streams for one laser.
                // If validation fails after several tasks already joined this operation, they
                // intentionally receive the same null result rather than retrying independently.
                if (detailsTaskCache.TryGetValue(id, out Task<IDeviceDetails> existingDetailsTask))
                {
                    return existingDetailsTask;
                }

                // The task is created while the lock is held, so creating the connector,
                // connecting it and sending the command all happen before the task is shared; if
                // any of that throws, nothing is added and the catch below returns a faulted task.
                detailsTask = GetDeviceDetailsFromDevice(id, devicePath, portName, displayName);
                detailsTaskCache.Add(id, detailsTask);
                // ExecuteSynchronously removes the entry as soon as the task completes, whatever
                // its outcome; RemoveDetailsTask removes only this same task instance.
                detailsTask.ContinueWith(_ => RemoveDetailsTask(id, detailsTask), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
            }

            return detailsTask;
        }
        catch (Exception exception)
        {
            // Exceptions raised before a task exists, such as from the registry read or Connect,
            // are returned as a faulted task instead of being thrown.
            return Task.FromException<IDeviceDetails>(exception);
        }
    }

    private Task<IDeviceDetails> GetDeviceDetailsFromDevice(string id, string devicePath, string portName, string displayName)
    {
        // One connector per id is reused; its port name is set only when it is first created.
        if (!Cache.TryGetValue(id, out var falconConnector)) //receive connector
        {
            falconConnector = createConnector();
            falconConnector.SetConnectionData(portName);
            Cache.Add(id, falconConnector);
        }

        // This is true only when a reused connector was already open; it allows answering from
        // cached information if the device then sends nothing.
        var connectedToNewDevice = falconConnector.IsConnected;
        if (!connectedToNewDevice)
        {
            // A connector that has to be reopened loses its cached information, so data from
            // before the reconnect cannot be served.
            ResetDeviceInformation(id, falconConnector);
            falconConnector.Connect();
        }

        IPrinterConnectorCommand informationCommand = falconConnectorCommandBuilder.BuildInformationCommand();
        // ReadAmount is passed as both the minimum and the maximum read amount.
        Task<byte[]> sendTask = falconConnector.SendAndRead(informationCommand.Buffer, informationCommand.ReadAmount, informationCommand.ReadAmount);

        // If the wrapper returns no continuation, the result is a completed task with null
        // details.
        return taskFactoryWrapper
            .CreateTaskContinuation(sendTask, responseTask => OnInformationResponse(responseTask, falconConnector, id, devicePath, displayName, connectedToNewDevice))?
            .Unwrap()
            ?? Task.FromResult<IDeviceDetails>(null);
    }

    private Task<IDeviceDetails> OnInformationResponse(
        Task<byte[]> responseTask,
        IFalconConnector falconConnector,
        string id,
        string devicePath,
        string displayName,
        bool connectedToNewDevice)
    {
        // A failed or cancelled send invalidates the connector: it is dropped from the caches,
        // disconnected and blocked from reconnecting.
        if (responseTask == null || responseTask.IsFaulted || responseTask.IsCanceled)
        {
            RemoveIfCached(id, devicePath, falconConnector);
            return Task.FromResult<IDeviceDetails>(null);
        }

        // A null reply does not invalidate the connector; details come only from information
        // validated earlier.
        if (responseTask.Result == null)
        {
            return Task.FromResult(CreateTransientDetailsIfRequestedPortRemainsConnected(id, devicePath, displayName, falconConnector, connectedToNewDevice));
        }

        return ValidateDeviceAsync(responseTask.Result, falconConnector, id, devicePath, displayName, connectedToNewDevice);
    }

    private async Task<IDeviceDetails> ValidateDeviceAsync(
        byte[] responseBytes,
        IFalconConnector falconConnector,
        string id,
        string devicePath,
        string displayName,
        bool connectedToNewDevice)
    {
        FalconDeviceInformation deviceInformation;

        try
        {
            deviceInformation = falconResponseParser.ParseSystemInformation(responseBytes);
        }
        catch (Exception exception)
        {
            // A parse error rejects the device in the same way as a failed send.
            logger.Warn(Resources.InformationValidationFailed, exception);
            RemoveIfCached(id, devicePath, falconConnector);
            return null;
        }

        // A null parse result or an empty Id also rejects the device.
        if (string.IsNullOrEmpty(deviceInformation?.Id))
        {
            RemoveIfCached(id, devicePath, falconConnector);
            return null;
        }

        try
        {
            // The manufacturer constant fills both of the first two arguments; the parsed Id is
            // the value being checked.
            bool isAuthorized = await deviceAuthorizationService
                .IsAuthorizedAsync(FormattableStrings.Manufector, FormattableStrings.Manufector, deviceInformation.Id, CancellationToken.None)
                .ConfigureAwait(false);

            if (!isAuthorized)
            {
                RemoveIfCached(id, devicePath, falconConnector);
                return null;
            }
        }
        catch (Exception exception) // do not forward exceptions from authorization service
        {
            logger.Warn(Resources.AuthorizationValidationFailed, exception);
            RemoveIfCached(id, devicePath, falconConnector);
            return null;
        }

        // A second information query confirms the device still answers on this port: null means no
        // reply, false means another Id or a failed query, and true means a match.
        bool? deviceMatchesRequestedPort = await IsFalconDeviceAsync(deviceInformation.Id, falconConnector).ConfigureAwait(false);

        if (deviceMatchesRequestedPort == null)
        {
            // Without a confirming reply, details are returned only if the cached information for
            // this connector has the same Id.
            return CreateTransientDetailsIfRequestedPortRemainsConnected(id, devicePath, displayName, falconConnector, connectedToNewDevice, deviceInformation.Id);
        }

        if (!deviceMatchesRequestedPort.Value)
        {
            RemoveIfCached(id, devicePath, falconConnector);
            return null;
        }

        // The information is stored only if this connector is still the one cached under id.
        CacheDeviceInformation(id, falconConnector, deviceInformation);

        return new FalconDeviceDetails(devicePath, deviceInformation.Id, FormattableStrings.Manufector, displayName, falconConnector);
    }

    private IDeviceDetails CreateTransientDetailsIfRequestedPortRemainsConnected(
        string id,
        string devicePath,
        string displayName,
        IFalconConnector falconConnector,
        bool connectedToNewDevice,
        string expectedDeviceId = null)
    {
        // Both conditions are needed: the connector must have been open before this request began
        // and must still be open now.
        if (!connectedToNewDevice || !falconConnector.IsConnected)
        {
            return null;
        }

        FalconDeviceInformation cachedInformation;

        lock (detailsCacheLocker)
        {
            // Any of these checks can fail under concurrency, because another request may have
            // removed or replaced the connector or reset its information; for example,
            // expectedDeviceId "A" against a cached Id "B" gives null.
            if (!Cache.TryGetValue(id, out IFalconConnector cachedConnector)
                || !ReferenceEquals(cachedConnector, falconConnector)
                || !detailsInformationCache.TryGetValue(id, out cachedInformation)
                || (expectedDeviceId != null && !string.Equals(cachedInformation.Id, expectedDeviceId, StringComparison.Ordinal)))
            {
                return null;
            }
        }

        // The details use the cached Id, not anything from the current reply.
        return new FalconDeviceDetails(devicePath, cachedInformation.Id, FormattableStrings.Manufector, displayName, falconConnector);
    }

    private void CacheDeviceInformation(string id, IFalconConnector falconConnector, FalconDeviceInformation deviceInformation)
    {
        lock (detailsCacheLocker)
        {
            // The reference check stops a request that holds an older connector from writing
            // information for a newer connector under the same id.
            if (Cache.TryGetValue(id, out IFalconConnector cachedConnector) && ReferenceEquals(cachedConnector, falconConnector))
            {
                detailsInformationCache[id] = deviceInformation;
            }
        }
    }

    private void ResetDeviceInformation(string id, IFalconConnector falconConnector)
    {
        lock (detailsCacheLocker)
        {
            // Only the entry belonging to this connector instance is cleared; information for a
            // replacement connector is left alone.
            if (Cache.TryGetValue(id, out IFalconConnector cachedConnector) && ReferenceEquals(cachedConnector, falconConnector))
            {
                detailsInformationCache.Remove(id);
            }
        }
    }

    private void RemoveDetailsTask(string id, Task<IDeviceDetails> detailsTask)
    {
        lock (detailsCacheLocker)
        {
            // Completion can race with a new join between a producer completion and continuation run.
            if (detailsTaskCache.TryGetValue(id, out Task<IDeviceDetails> existingDetailsTask) && ReferenceEquals(existingDetailsTask, detailsTask))
            {
                detailsTaskCache.Remove(id);
            }
        }
    }

    /// <summary>
    /// Returns a three-way answer; exceptions, parse errors included, are logged and give false, so
    /// they reject the device.
    /// </summary>
    private async Task<bool?> IsFalconDeviceAsync(string expectedDeviceId, IFalconConnector falconConnector)
    {
        try
        {
            IPrinterConnectorCommand informationCommand = falconConnectorCommandBuilder.BuildInformationCommand();

            if (informationCommand == null)
            {
                return false;
            }

            // The command is sent through SendAndReadMulti as a one-item list, and only the first
            // response is read.
            Task<IList<byte[]>> sendTask = falconConnector
                .SendAndReadMulti(new List<IPrinterConnectorCommand> { informationCommand });

            if (sendTask == null)
            {
                return false;
            }

            IList<byte[]> responses = await sendTask.ConfigureAwait(false);

            // An empty or missing first response gives null, which the caller treats as no answer
            // rather than as a mismatch.
            if (responses == null || responses.Count == 0 || responses[0] == null)
            {
                return null;
            }

            FalconDeviceInformation deviceInformation = falconResponseParser.ParseSystemInformation(responses[0]);
            // The comparison is ordinal; a null parse result never equals the expected Id, which
            // was checked to be non-empty.
            return string.Equals(deviceInformation?.Id, expectedDeviceId, StringComparison.Ordinal);
        }
        catch (Exception exception)
        {
            logger.Warn(Resources.DeviceAutodetectionFailed, exception);
            return false;
        }
    }

    /// <summary>
    /// Cache entries are removed only if this connector is still cached under id, but reconnect
    /// blocking, disconnecting and the invalidation event happen in every case.
    /// </summary>
    private void RemoveIfCached(string id, string devicePath, IFalconConnector falconConnector)
    {
        lock (detailsCacheLocker)
        {
            if (Cache.TryGetValue(id, out var cachedConnector) && ReferenceEquals(cachedConnector, falconConnector))
            {
                Cache.Remove(id);
                detailsInformationCache.Remove(id);
            }
        }

        // Each step has its own try so a failing call does not skip the steps after it.
        try
        {
            // Blocking reconnect makes later sends through this connector throw instead of
            // reopening the port.
            falconConnector?.PreventAutomaticReconnect();
        }
        catch (Exception exception)
        {
            logger.Warn(Resources.ConnectorReleaseFailed, exception);
        }

        try
        {
            falconConnector?.Disconnect();
        }
        catch (Exception exception)
        {
            logger.Warn(Resources.ConnectionClosureFailed, exception);
        }

        try
        {
            // Subscribers receive the unique id derived from the device path, not the cache id.
            eventAggregator.GetEvent<DeviceInvalidatedEvent>()?.Publish(FalconDeviceDetails.CreateUniqueId(devicePath));
        }
        catch (Exception exception)
        {
            logger.Warn(Resources.DeviceInvalidationNotificationFailed, exception);
        }
    }

    #endregion
}
