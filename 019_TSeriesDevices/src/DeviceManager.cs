using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using log4net;
using Ralsalor.Core;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Responses;
using Ralsalor.Printing.TSeriesDevices;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T2000;
using Ralsalor.Printing.TSeriesDevices.T2000.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi;
using Ralsalor.Printing.TSeriesDevices.T2000.UsbApi.Builders;
using Ralsalor.Printing.Usb;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services;

/// <summary>
/// The norbeza marking printer manager.
/// </summary>
/// <seealso cref="Ralsalor.Core.Services.IDeviceManager"/>
internal class DeviceManager : IDeviceManager
{
    private readonly IDeviceSearcher _deviceSearcher;
    private readonly IRalsalorDeviceDetailsBuilder _ralsalorDeviceDetailsBuilder;
    private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
    private readonly ITSeriesPrintingService _printingService;
    private readonly ILog _log;
    private readonly ITaskFactoryWrapper _taskFactoryWrapper;
    private IList<string> _previousDevicePaths;
    protected bool disposed;

    private const int MaxBatchLength = 1402;

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceManager"/> class.
    /// </summary>
    /// <param name="deviceSearcher">The device searcher.</param>
    /// <param name="ralsalorDeviceDetailsBuilder">The ralsalor device details builder.</param>
    /// <param name="printerNativeCommandsService">The printer native commands service.</param>
    /// <param name="log">The log.</param>
    /// <param name="printingService">The printing service.</param>
    /// <param name="taskFactoryWrapper"></param>
    public DeviceManager(IDeviceSearcher deviceSearcher, IRalsalorDeviceDetailsBuilder ralsalorDeviceDetailsBuilder, IPrinterNativeCommandsService printerNativeCommandsService, ILog log, IT2000PrintingService printingService, ITaskFactoryWrapper taskFactoryWrapper)
    {
        _deviceSearcher = deviceSearcher;
        _ralsalorDeviceDetailsBuilder = ralsalorDeviceDetailsBuilder;
        _printerNativeCommandsService = printerNativeCommandsService;
        _log = log;
        _printingService = printingService;
        _taskFactoryWrapper = taskFactoryWrapper;
        _previousDevicePaths = new List<string>();
    }

    /// <summary>
    /// Gets the maximum copies count per job for the used when searching devices printer type.
    /// </summary>
    /// <value>
    /// The maximum copies count per job for the used when searching devices printer type.
    /// </value>
    public int MaxCopiesLimit
    {
        get { return 999; }
    }

    /// <summary>
    /// Gets the devices information.
    /// </summary>
    /// <returns>The list of devices info for used when searching devices printer type.</returns>
    public IList<IPrinterInfo> GetPrintersInfo()
    {
        var result = new List<IPrinterInfo>();
        var usbDevices = _deviceSearcher.SearchDevices(DeviceTypes.Marking);
        _deviceSearcher.RefreshAvailablePrintQueues();
        foreach (var device in usbDevices)
        {
            // Devices whose product id is not hex text for a known pid are skipped, so the result
            // lists only supported models.
            if (!_ralsalorDeviceDetailsBuilder.ValidateDeviceType(device.UsbProductId))
            {
                continue;
            }
            // A device with no matching print queue is still listed, under the literal name
            // "<None>".
            var userPrinterName = _deviceSearcher.GetPrintQueueNameFor(device.UsbVendorId, device.UsbProductId, device.UsbDeviceSerial) ?? "<None>";
            result.Add(new UsbPrinterInfo(userPrinterName, device.DevicePath, false));
        }

        return result;
    }

    /// <summary>
    /// Finds the devices for the used when searching devices printer type.
    /// </summary>
    /// <returns>
    /// The result of search devices.
    /// </returns>
    public IFindDevicesResult FindDevices()
    {
        // Details tasks for every found device are collected first; stale queues are worked out
        // afterwards from the previous call's path list.
        var tasks = new List<Task<IDeviceDetails>>();
        var uniqueIdsToRemove = new List<int>();
        var usbDevices = _deviceSearcher.SearchDevices(DeviceTypes.Marking);
        _deviceSearcher.RefreshAvailablePrintQueues();
        foreach (var device in usbDevices)
        {
            var userPrinterName = _deviceSearcher.GetPrintQueueNameFor(device.UsbVendorId, device.UsbProductId, device.UsbDeviceSerial);
            var deviceDetailsTask = _ralsalorDeviceDetailsBuilder.GetDeviceDetails(device.DevicePath, device.DeviceStatus, userPrinterName);
            tasks.Add(deviceDetailsTask);
        }

        // Устройства, представленные в коллекции недоступны
        var reachableUsbPath = usbDevices.Select(x => x.DevicePath).ToList();
        // _previousDevicePaths holds the device paths seen on the previous call. A path that was
        // there before but is missing now gets its unique id reported for removal.
        foreach (var usbPath in _previousDevicePaths)
        {
            if (!reachableUsbPath.Contains(usbPath))
            {
                var uniqueId = RalsalorDeviceDetails.CreateUniqueId(usbPath);
                uniqueIdsToRemove.Add(uniqueId);
            }
        }

        // The cache is replaced only after the comparison, so each call compares against exactly
        // the previous call's set of paths.
        _previousDevicePaths = reachableUsbPath;
        // Null entries are removed so callers can await every task in the list without null
        // checks.
        tasks.RemoveAll(x => x == null);
        return new FindDevicesResult
        {
            Tasks = tasks,
            UniqueIdsToRemove = uniqueIdsToRemove
        };
    }

    /// <summary>
    /// Gets printer status.
    /// </summary>
    public Task<IPrinterStatus> GetPrinterStatus(IPrinterConnector connector)
    {
        IList<IPrinterConnectorCommand> getStatusCommands = _printingService.BuildStatusCommands();
        // The continuation turns a faulted send or a reply that is not exactly two responses into
        // null, so callers must treat a null status as "unknown".
        return _taskFactoryWrapper.CreateTaskContinuation(connector.SendAndReadMulti(getStatusCommands), t => ParseStatusResult(t, connector));
    }

    /// <summary>
    /// Determines whether connector type is supported by the device manager.
    /// </summary>
    /// <param name="connector">The connector.</param>
    /// <returns>
    /// True if connector type is supported.
    /// </returns>
    public bool IsSupported(IPrinterConnector connector)
    {
        return connector is IT2000PrinterConnector;
    }

    /// <summary>
    /// Determines whether [is supported] [the specified document].
    /// </summary>
    /// <param name="document">The document.</param>
    /// <returns>
    /// True if document is supported.
    /// </returns>
    public bool IsSupported(IMarkingDocument document)
    {
        return document.DeviceId == PrintersCodes.T2000;
    }

    /// <summary>
    /// Creates printer settings to be used by printer dialog.
    /// </summary>
    /// <param name="print">if set to <c>true</c> if used for print.</param>
    /// <param name="markingDocument">The marking document.</param>
    /// <param name="autoSize">The size for auto calculating object size. 0 for not using it.</param>
    /// <returns>
    /// The printer settings that are used in printing dialog.
    /// </returns>
    public IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
    {
        return _printingService.PrinterSettings(print, markingDocument, autoSize);
    }

    /// <summary>
    /// Initializes print data from the specified print settings.
    /// Can be converted into <see cref="RalsalorPrintStepStatus"/> to get access to batches to print, storage check, etc.
    /// </summary>
    /// <returns>
    /// The data to be printed.
    /// </returns>
    public IPrintStepStatus InitPrint(IMarkingDocument markingDocument, IPrintSettings printSettings, int maxBufferSize, DeviceOptions options)
    {
        var batches = _printingService.PrintDocument(markingDocument, maxBufferSize, printSettings);
        // DoPrint increments BatchNumber before the first batch is used, so starting at -1 makes
        // the first step work on batch 0.
        return new RalsalorPrintStepStatus(batches) { BatchNumber = -1 }; // -1, чтобы стартануть с 0-го батча
    }

    /// <summary>
    /// Prints one step. Should be executed in a loop until result is marked as finished.
    /// </summary>
    /// <param name="printerConnector">The printer connection.</param>
    /// <param name="prevStatus">The status from the previous step.</param>
    /// <param name="requestPrinter"></param>
    /// <returns>
    /// The status of the print job.
    /// </returns>
    public Task<IPrintStepStatus> DoPrint(IPrinterConnector printerConnector, IPrintStepStatus prevStatus, IDeviceViewModel requestPrinter)
    {
        // Any other status type ends the loop with a null result rather than an exception.
        if (!(prevStatus is RalsalorPrintStepStatus status))
            return _taskFactoryWrapper.FromResult<IPrintStepStatus>(null);
        IList<IPrinterConnectorCommand> commands = _printingService.BuildPrintCommands(status, requestPrinter);
        return _taskFactoryWrapper.CreateTaskContinuation<IPrintStepStatus, IList<byte[]>>(printerConnector.SendAndReadMulti(commands), t =>
        {
            var isErrorDetected = false;
            // A failed send stops the whole job; the status is marked finished and unsuccessful,
            // and no later batches are sent.
            if (t.IsFaulted)
            {
                var ex = t.Exception?.InnerExceptions.LastOrDefault();
                _log.WarnFormat(CultureInfo.CurrentCulture, DataTypeConverterResource.RalsalorDeviceManager_PrinterStatusRequestFailedWithExceptionWithMessageAndInnerMessage, ex?.Message, ex?.InnerException?.Message);
                status.Finished = true;
                status.IsSucceeded = false;
                return status;
            }

            // An empty reply leaves the step unchanged, so the caller's loop repeats the same
            // batch.
            if (t.Result == null)
                return status;

            status = ProcessAllModels(requestPrinter, status, t.Result, ref isErrorDetected);
            // A missing status counts as "not printing", so the job moves on to the next batch.
            var isPrinting = status.Status?.IsPrinting ?? false;
            // The batch number advances only while the printer is idle, so a busy printer makes
            // the loop poll the same batch again.
            if (!isPrinting)
                status.BatchNumber++;

            // Finished requires BatchNumber greater than Count, not equal to it. With 3 batches,
            // the job ends on the step where the number goes from 3 to 4, which leaves one extra
            // idle step after batch index 2.
            if (status.BatchNumber > status.Batches.Count && !isPrinting)
                status.Finished = true;

            // Success is decided only when the job finishes, from the error flag set during this
            // step alone.
            if (status.Finished)
                status.IsSucceeded = !isErrorDetected;

            return status;
        });
    }

    /// <summary>
    /// Creates a device view mode (UI-side entity) for this type of device.
    /// </summary>
    /// <param name="deviceDetails">The device details.</param>
    /// <returns>
    /// The device view model.
    /// </returns>
    public IDeviceViewModel CreateDeviceViewModel(IDeviceDetails deviceDetails)
    {
        return new DeviceViewModel(deviceDetails);
    }

    /// <summary>
    /// Gets the size of the maximum buffer.
    /// </summary>
    /// <param name="connector">The connector.</param>
    /// <param name="deviceCode">The device code.</param>
    /// <returns></returns>
    public int GetMaxBufferSize(IPrinterConnector connector, int deviceCode)
    {
        return 24064;
    }

    /// <summary>
    /// Checks storage space on device before and after print.
    /// </summary>
    /// <param name="device">Device details(used to get initial storage)</param>
    /// <param name="prevStatus">Current print status</param>
    /// <param name="resultData">New storage value after print</param>
    /// <param name="isErrorDetected">Sets to true if error was detected</param>
    /// <returns>Check storage status</returns>
    private RalsalorPrintStepStatus ProcessAllModels(IDeviceViewModel device, RalsalorPrintStepStatus prevStatus, IList<byte[]> resultData, ref bool isErrorDetected)
    {
        // The storage check runs once, before printing starts, and only when an expected size is
        // known and the connector reports device code 26. Every other step only reads the
        // printer's status.
        if (!prevStatus.IsStarted && prevStatus.ExpectedStorage > 0 && device.DeviceCode == DeviceCode.T1000XL)
        {
            prevStatus = ProcessFirstStep(prevStatus, device.DeviceDetails, resultData, ref isErrorDetected);
        }
        else
        {
            prevStatus = ProcessPrintStep(prevStatus, resultData, ref isErrorDetected);
        }

        return prevStatus;
    }

    /// <summary>
    /// Checks storage space on device before and after print
    /// </summary>
    /// <param name="prevStatus">Current print status</param>
    /// <param name="device">Device details(used to get initial storage)</param>
    /// <param name="resultData">New storage value after print</param>
    /// <param name="isErrorDetected">Sets to true if error was detected</param>
    /// <returns>Check storage status</returns>
    private RalsalorPrintStepStatus ProcessFirstStep(RalsalorPrintStepStatus prevStatus, IDeviceDetails device, IList<byte[]> resultData, ref bool isErrorDetected)
    {
        // The free space recorded when the device was found is the fallback. A memory reply in
        // this step's first response overrides it with a fresh value.
        if (device is IRalsalorDeviceDetails details && details.MemorySpace != null)
        {
            prevStatus.InitialStorageFree = details.MemorySpace.StorageFree;
        }

        if (resultData.Count >= 1 && resultData[0] != null)
        {
            MemorySpaceInformation memorySpaceInfo = _printerNativeCommandsService.ParseMemorySpaceInformation(resultData[0]);
            prevStatus.InitialStorageFree = memorySpaceInfo.StorageFree;
        }

        // When the printer has less free space than the job needs, the job is stopped before any
        // batch is sent.
        if (prevStatus.InitialStorageFree < prevStatus.ExpectedStorage)
        {
            isErrorDetected = true;
            prevStatus.Finished = true;
        }

        return prevStatus;
    }

    /// <summary>
    /// Gets print status
    /// </summary>
    /// <param name="prevStatus">Current print status</param>
    /// <param name="resultData">New storage value after print</param>
    /// <param name="isErrorDetected">Sets to true if error was detected</param>
    /// <returns>Current print status</returns>
    private RalsalorPrintStepStatus ProcessPrintStep(RalsalorPrintStepStatus prevStatus, IList<byte[]> resultData, ref bool isErrorDetected)
    {
        // An empty reply is not an error here; the status stays as it was.
        if (resultData.Count == 0)
        {
            return prevStatus;
        }

        try
        {
            StatusInformation statusInfo = _printerNativeCommandsService.ParseStatusInformation(resultData[0]);
            // Exactly one response throws when index 1 is read, and the catch then ends the job as
            // failed.
            ErrorCode errorCode = _printerNativeCommandsService.ParseErrorInformation(resultData[1]);
            var deviceStatus = new RalsalorDeviceStatus(statusInfo, errorCode);
            prevStatus.Status = deviceStatus;

            //2706 - проверка свободного storage на принтере
            if (resultData.Count == 3)
            {
                var storage = _printerNativeCommandsService.ParseMemorySpaceInformation(resultData[2]);
                // The flag is overwritten rather than OR-ed, so a later good reading clears an
                // earlier failed one.
                isErrorDetected = storage.StorageFree > prevStatus.InitialStorageFree - prevStatus.ExpectedStorage;
            }
        }
        catch (Exception)
        {
            isErrorDetected = true;
            prevStatus.Finished = true;
        }

        return prevStatus;
    }

    /// <summary>
    /// Gets the printer status.
    /// </summary>
    /// <param name="t">Task wtih printer status</param>
    /// <param name="connector">The connector the status was requested from.</param>
    /// <returns></returns>
    private IPrinterStatus ParseStatusResult(Task<IList<byte[]>> t, IPrinterConnector connector)
    {
        // A null task, a faulted task or a null result all disconnect the connector, so the next
        // status request starts from a fresh connection.
        if (t?.IsFaulted != false || t.Result == null)
        {
            var ex = t?.Exception?.InnerExceptions.LastOrDefault();
            _log.WarnFormat(CultureInfo.CurrentCulture, DataTypeConverterResource.RalsalorDeviceManager_PrinterStatusRequestFailedWithExceptionWithMessageAndInnerMessage, ex?.Message, ex?.InnerException?.Message);
            if (connector.IsConnected)
            {
                connector.Disconnect();
            }

            return null;
        }

        var list = t.Result;
        // The status request must answer with exactly a status and an error response; any other
        // count gives no status.
        if (list.Count != 2)
        {
            return null;
        }

        StatusInformation statusInfo = _printerNativeCommandsService.ParseStatusInformation(list[0]);
        ErrorCode errorCode = _printerNativeCommandsService.ParseErrorInformation(list[1]);
        return new RalsalorDeviceStatus(statusInfo, errorCode);
    }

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
            // This manager disposes the details builder it was given, which clears the builder's
            // cached connectors.
            _ralsalorDeviceDetailsBuilder.Dispose();
        }

        disposed = true;
    }
}
