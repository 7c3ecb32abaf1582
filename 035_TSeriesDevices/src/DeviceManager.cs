/*
 * Implements device management for T1000 USB printers. It enumerates USB devices through the
 * searcher and matches them to print queues, then passes each path to the details builder, which
 * returns tasks that produce device details. It keeps the device paths from the previous
 * FindDevices call so it can report the unique IDs of devices that have gone. Printing runs as a
 * chain: InitPrint asks the printing service for batch data and returns a step status with
 * BatchNumber -1. Each DoPrint call sends one round of commands and parses the responses to move
 * the batch counter, check printer memory and decide when the job is finished. Disposing the
 * manager disposes the details builder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Enums;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Properties;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printers.TSeries.Enums;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.TSeriesDevices;
using Ralsalor.Printing.TSeriesDevices.Model;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi;
using Ralsalor.Printing.TSeriesDevices.T1000.UsbApi.Builders;
using Ralsalor.Printing.Usb;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services;

internal class DeviceManager : IDeviceManager
{
    /// <summary>
    /// Device code compared in GetMaxBufferSize and ProcessAllModels; only this code gets the
    /// larger buffer and the first-step memory check.
    /// </summary>
    private const int T1000DeviceCode = DeviceCode.T1000XL;
    /// <summary>
    /// Buffer sizes returned by GetMaxBufferSize; the T1000 size is exactly twice the T800 size.
    /// </summary>
    private const int T1000MaxBufferSize = 24064;
    private const int T800MaxBufferSize = 12032;

    private readonly IDeviceSearcher _deviceSearcher;
    private readonly IRalsalorDeviceDetailsBuilder _ralsalorDeviceDetailsBuilder;
    private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
    private readonly ITSeriesPrintingService _printingService;
    private readonly log4net.ILog _log;
    private readonly ITaskFactoryWrapper _taskFactoryWrapper;
    /// <summary>
    /// Device paths seen by the last FindDevices call. It is replaced on each call, so a removed
    /// device's ID is reported only once.
    /// </summary>
    private IList<string> _previousDevicePaths;
    /// <summary>
    /// Set by Dispose(bool) so that a repeat disposal does nothing.
    /// </summary>
    protected bool disposed;

    public DeviceManager(
        IDeviceSearcher deviceSearcher, 
        IRalsalorDeviceDetailsBuilder ralsalorDeviceDetailsBuilder, 
        IPrinterNativeCommandsService printerNativeCommandsService, 
        log4net.ILog log, 
        IT1000PrintingService printingService, 
        ITaskFactoryWrapper taskFactoryWrapper)
    {
        _deviceSearcher = deviceSearcher;
        _ralsalorDeviceDetailsBuilder = ralsalorDeviceDetailsBuilder;
        _printerNativeCommandsService = printerNativeCommandsService;
        _log = log;
        _printingService = printingService;
        _taskFactoryWrapper = taskFactoryWrapper;
        _previousDevicePaths = new List<string>();
    }

    public int MaxCopiesLimit => 999;

    /// <summary>
    /// Lists queue entries only for devices whose USB product ID passes the builder's type check.
    /// Unlike FindDevices, it does not query device details or return tasks.
    /// </summary>
    public IList<IPrinterInfo> GetPrintersInfo()
    {
        var printersInfo = new List<IPrinterInfo>();
        var deviceSearchResult = _deviceSearcher.SearchDevices();
        // Print queues are refreshed before the loop so the name lookups below use the current
        // queue list.
        _deviceSearcher.RefreshAvailablePrintQueues();
        foreach (var deviceInfo in deviceSearchResult)
        {
            if (_ralsalorDeviceDetailsBuilder.ValidateDeviceType(deviceInfo.UsbProductId))
            {
                var printerName = _deviceSearcher.GetPrintQueueNameFor(
                    deviceInfo.UsbVendorId,
                    deviceInfo.UsbProductId,
                    deviceInfo.UsbDeviceSerial)
                    ?? Resources.ErrorDeviceNotDefined;
                printersInfo.Add(new UsbPrinterInfo(printerName, deviceInfo.DevicePath, false));
            }
        }

        return printersInfo;
    }

    /// <summary>
    /// Starts a details task for every found device without checking its type first; the builder
    /// returns a completed task with a null result for unsupported or unavailable devices. It also
    /// compares the new path list with the previous call's list to collect the IDs of devices that
    /// are gone.
    /// </summary>
    public IFindDevicesResult FindDevices()
    {
        var detailTasks = new List<Task<IDeviceDetails>>();
        var removedIds = new List<int>();

        var searchResult = _deviceSearcher.SearchDevices();
        _deviceSearcher.RefreshAvailablePrintQueues();
        foreach (var deviceInfo in searchResult)
        {
            var printerName = _deviceSearcher.GetPrintQueueNameFor(
                deviceInfo.UsbVendorId,
                deviceInfo.UsbProductId,
                deviceInfo.UsbDeviceSerial);
            // printerName may be null here, and the builder then names the device by its own
            // description.
            var task = _ralsalorDeviceDetailsBuilder.GetDeviceDetails(deviceInfo.DevicePath, deviceInfo.DeviceStatus, printerName);
            detailTasks.Add(task);
        }

        var devicePaths = searchResult.Select(x => x.DevicePath).ToList();
        foreach (var devicePath in _previousDevicePaths)
        {
            // Example: previous paths A and B and current paths A and C give only B's ID; C is new
            // and simply gets a details task.
            if (!devicePaths.Contains(devicePath))
            {
                var id = RalsalorDeviceDetails.CreateUniqueId(devicePath);
                removedIds.Add(id);
            }
        }

        _previousDevicePaths = devicePaths;

        detailTasks.RemoveAll(x => x == null);
        return new FindDevicesResult()
        {
            Tasks = detailTasks,
            UniqueIdsToRemove = removedIds
        };
    }

    /// <summary>
    /// Sends the status commands and builds a status from two responses: the first is parsed as
    /// status information and the second as the error code. A faulted or null task, or a null
    /// result, logs a warning, disconnects the connector and yields null. A response count other
    /// than two yields null without disconnecting.
    /// </summary>
    public Task<IPrinterStatus> GetPrinterStatus(IPrinterConnector connector)
    {
        var commandList = _printingService.BuildStatusCommands();
        return _taskFactoryWrapper.CreateTaskContinuation<IPrinterStatus, IList<byte[]>>(
            connector.SendAndReadMulti(commandList),
            task =>
            {
                // IsFaulted != false is true both when the task is faulted and when the task
                // itself is null.
                if (task?.IsFaulted != false || task.Result == null)
                {
                    // Only the last inner exception and its own inner message are logged.
                    var exception = task?.Exception?.InnerExceptions.LastOrDefault();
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

                if (task.Result.Count != 2)
                {
                    return null;
                }

                var statusInfo = _printerNativeCommandsService.ParseStatusInformation(task.Result[0]);
                var errorCode = _printerNativeCommandsService.ParseErrorInformation(task.Result[1]);
                return new RalsalorDeviceStatus(statusInfo, errorCode);
            });
    }

    public bool IsSupported(IPrinterConnector connector)
    {
        return connector is IT1000PrinterConnector;
    }

    public bool IsSupported(IMarkingDocument document)
    {
        return document.DeviceId == PrintersCodes.T800 ||
               document.DeviceId == PrintersCodes.T1000;
    }

    public IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
    {
        return _printingService.PrinterSettings(print, markingDocument, autoSize);
    }

    /// <summary>
    /// Builds the document's batch data up front. BatchNumber starts at -1, so the first DoPrint
    /// response that shows the printer idle moves it to 0.
    /// </summary>
    public IPrintStepStatus InitPrint(IMarkingDocument markingDocument, IPrintSettings printSettings, int maxBufferSize, DeviceOptions options)
    {
        var supportData = _printingService.PrintDocument(markingDocument, maxBufferSize, printSettings);
        return new RalsalorPrintStepStatus(supportData) {BatchNumber = -1 };
    }

    /// <summary>
    /// Moves a print job forward by one round trip. It sends the commands for the current status
    /// and then updates and returns the same status object. A connection fault finishes the job as
    /// failed. A null response list returns the status unchanged, so the batch number does not
    /// move.
    /// </summary>
    public Task<IPrintStepStatus> DoPrint(IPrinterConnector printerConnector, IPrintStepStatus prevStatus, IDeviceViewModel requestPrinter)
    {
        var status = prevStatus as RalsalorPrintStepStatus;
        if (status == null)
        {
            return _taskFactoryWrapper.FromResult<IPrintStepStatus>(null);
        }

        var commandList = _printingService.BuildPrintCommands(status, requestPrinter);
        return _taskFactoryWrapper.CreateTaskContinuation<IPrintStepStatus, IList<byte[]>>(
            printerConnector.SendAndReadMulti(commandList),
            task =>
            {
                // This flag is local to this continuation, so IsSucceeded reflects only problems
                // found in the round trip that finishes the job.
                var hasStorageProblem = false;
                if (task.IsFaulted)
                {
                    var exception = task.Exception?.InnerExceptions.LastOrDefault();
                    _log.WarnFormat(
                        CultureInfo.CurrentCulture,
                        Resources.ConnectionExceptionFormat,
                        exception?.Message,
                        exception?.InnerException?.Message);
                    status.Finished = true;
                    status.IsSucceeded = false;
                    return status;
                }

                if (task.Result == null)
                {
                    return status;
                }

                status = ProcessAllModels(
                    requestPrinter,
                    status,
                    task.Result,
                    ref hasStorageProblem);

                // The batch counter moves only while the printer reports it is not printing, and a
                // null status counts as not printing.
                var isStillPrinting = status.Status?.IsPrinting == true;
                if (!isStillPrinting)
                {
                    ++status.BatchNumber;
                }

                // Example with two batches: idle responses move BatchNumber through -1, 0, 1, 2
                // and 3. The job is finished once it reaches 3, which is after the fourth idle
                // response.
                if (status.BatchNumber > status.Batches.Count && !isStillPrinting)
                {
                    status.Finished = true;
                }

                if (status.Finished)
                {
                    // Here hasStorageProblem set to true means a storage problem was found,
                    // either too little room at the start or memory that was not used as expected.
                    // In both cases the job fails.
                    status.IsSucceeded = !hasStorageProblem;
                }

                return status;
            });
    }

    public IDeviceViewModel CreateDeviceViewModel(IDeviceDetails deviceDetails)
    {
        return new DeviceViewModel(deviceDetails);
    }

    /// <summary>
    /// Only the device code chooses between the two sizes; the connector argument is not read.
    /// </summary>
    public int GetMaxBufferSize(IPrinterConnector connector, int deviceCode)
    {
        return deviceCode == T1000DeviceCode
            ? T1000MaxBufferSize
            : T800MaxBufferSize;
    }

    /// <summary>
    /// Uses the memory pre-check only for a job that has not started, expects a positive amount of
    /// storage and targets a T1000XL code. Every other round trip is parsed as a normal print step.
    /// </summary>
    private RalsalorPrintStepStatus ProcessAllModels(IDeviceViewModel requestPrinter, RalsalorPrintStepStatus status, IList<byte[]> result, ref bool hasStorageProblem)
    {
        if (!status.IsStarted && status.ExpectedStorage > 0 && requestPrinter.DeviceCode == T1000DeviceCode)
        {
            status = ProcessFirstStep(status, requestPrinter.DeviceDetails, result, ref hasStorageProblem);
        }
        else
        {
            status = ProcessPrintStep(status, result, ref hasStorageProblem);
        }

        return status;
    }

    /// <summary>
    /// Records free storage before the job, first from the cached device details and then from the
    /// memory response if one came back. Example: 3000 free and 5000 expected marks a storage
    /// problem and finishes the job, so DoPrint sets IsSucceeded to false.
    /// </summary>
    private RalsalorPrintStepStatus ProcessFirstStep(RalsalorPrintStepStatus status, IDeviceDetails deviceDetails, IList<byte[]> result, ref bool hasStorageProblem)
    {
        var ralsalorDeviceDetails = deviceDetails as IRalsalorDeviceDetails;
        if (ralsalorDeviceDetails?.MemorySpace != null)
        {
            status.InitialStorageFree = ralsalorDeviceDetails.MemorySpace.StorageFree;
        }

        if (result.Count > 0 && result[0] != null)
        {
            var memoryInfo = _printerNativeCommandsService.ParseMemorySpaceInformation(result[0]);
            status.InitialStorageFree = memoryInfo.StorageFree;
        }

        if (status.InitialStorageFree < status.ExpectedStorage)
        {
            hasStorageProblem = true;
            status.Finished = true;
        }

        return status;
    }

    /// <summary>
    /// Parses status from the first response, the error code from the second and, when exactly
    /// three came back, memory information from the third. Any exception while parsing finishes the
    /// job with a storage problem.
    /// </summary>
    private RalsalorPrintStepStatus ProcessPrintStep(RalsalorPrintStepStatus status, IList<byte[]> result, ref bool hasStorageProblem)
    {
        if (result.Count == 0)
        {
            return status;
        }

        try
        {
            var statusInfo = _printerNativeCommandsService.ParseStatusInformation(result[0]);
            var errorCode = _printerNativeCommandsService.ParseErrorInformation(result[1]);
            var ralsalorDeviceStatus = new RalsalorDeviceStatus(statusInfo, errorCode);
            status.Status = ralsalorDeviceStatus;
            if (result.Count == 3)
            {
                var memoryInfo = _printerNativeCommandsService.ParseMemorySpaceInformation(result[2]);
                // Free memory after printing must have dropped by at least the expected amount.
                // Example: 10000 free at the start and 4000 expected give a limit of 6000; 7000
                // free now flags a problem, and 5500 does not.
                hasStorageProblem = memoryInfo.StorageFree > status.InitialStorageFree - status.ExpectedStorage;
            }
        }
        catch (Exception)
        {
            hasStorageProblem = true;
            status.Finished = true;
        }

        return status;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes the details builder only on an explicit Dispose call; the disposed flag makes later
    /// calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        if (disposing)
        {
            _ralsalorDeviceDetailsBuilder.Dispose();
        }

        disposed = true;
    }
}
