/*
 * Finds Zebra printers and drives their print jobs step by step. Network printers are print queues
 * whose driver name contains "ZDesigner", and USB printers come from the device searcher.
 * FindDevices returns tasks that load each device's details, plus the ids of devices that are
 * disabled or have disappeared. It keeps the USB paths it saw last time in _knownPrinters so the
 * next call can tell which ones are gone. For printing, InitPrint builds all the commands and a
 * status with BatchNumber -1, and each DoPrint sends the commands and passes the reply to
 * GetStatus. GetStatus moves the batch counter on and decides when the job is finished.
 * _shouldBePrintHeader is stored on the manager, not on the status, so its value carries over from
 * one DoPrint call to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using log4net;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.GridReliant.Thermo;
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Usb;
using Ralsalor.Printing.Usb.Extensions;
using Ralsalor.Printing.ViewModel;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;
using Ralsalor.Printing.ZebraSeriesDevices.Api;
using Ralsalor.Printing.ZebraSeriesDevices.Api.Builders;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public class ZebraDeviceManager : IDeviceManager, IDisposable
    {
        public ZebraDeviceManager(IZebraSeriesPrintingService printingService, IZebraDeviceDetailsBuilder zebraDeviceDetailsBuilder, IPrintServerWrapper printServerWrapper, IDeviceSearcher deviceSearcher, ILog log, ITaskFactoryWrapper taskFactoryWrapper, IDisabledPrintersSettingsManager disabledPrintersSettingsManager)
        {
            _printingService = printingService;
            _zebraDeviceDetailsBuilder = zebraDeviceDetailsBuilder;
            _printServerWrapper = printServerWrapper;
            _deviceSearcher = deviceSearcher;
            _log = log;
            _taskFactoryWrapper = taskFactoryWrapper;
            _disabledPrintersSettingsManager = disabledPrintersSettingsManager;
            // Both lists start empty, so the first FindDevices reports no vanished USB devices.
            _disabledPrinters= new List<string>();
            _knownPrinters = new List<string>();
        }
        

        private readonly IZebraSeriesPrintingService _printingService;
        private readonly IZebraDeviceDetailsBuilder _zebraDeviceDetailsBuilder;
        private readonly IPrintServerWrapper _printServerWrapper;
        private readonly IDeviceSearcher _deviceSearcher;
        private readonly ILog _log;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IDisabledPrintersSettingsManager _disabledPrintersSettingsManager;
        /// <summary>
        /// Replaced at the start of every FindDevices call; GetRegistryPrintersDetails reads it, so
        /// it must be loaded before that method runs.
        /// </summary>
        private IList<string> _disabledPrinters;
        /// <summary>
        /// USB device paths from the previous FindDevices call, compared against the current search
        /// to find devices that were removed.
        /// </summary>
        private IList<string> _knownPrinters;
        /// <summary>
        /// Set when a print starts and cleared by DoPrint when the printer reports printing or an
        /// error, or by GetStatus late in the job; while it is true GetStatus never marks the job
        /// finished.
        /// </summary>
        private bool _shouldBePrintHeader;

        /// <summary>
        /// Default passed to registry reads; a returned value equal to it means the registry value
        /// is missing.
        /// </summary>
        private const string NoValue = "NO VALUE";

        private const int ReadBufferSize = 82;

        protected bool Disposed;

        /// <summary>
        /// Matched as a substring of the queue's driver name, so any driver whose name contains
        /// this text counts as a Zebra printer.
        /// </summary>
        readonly IList<string> _driversNames = new List<string> {"ZDesigner"};

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the details builder is disposed; the Disposed flag turns any later call into a
        /// no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Disposed) return;

            if (disposing)
            {
                _zebraDeviceDetailsBuilder.Dispose();
            }

            Disposed = true;
        }

        private IDictionary<string, string> GetNetworkPrinters()
        {

            // ToDictionary is keyed by the queue's full name and throws ArgumentException if two
            // queues share one; each value is the queue's port name.
            return _printServerWrapper.GetPrintersQueues()
                .Where(IsZebraPrinter)
                .ToList()
                .ToDictionary(x => x.FullName, x => x.QueuePortName);
        }

        public int MaxCopiesLimit => 999;

        public IList<IPrinterInfo> GetPrintersInfo()
        {
            var result = new List<IPrinterInfo>();

            // Only ports whose name parses as an IP address are kept; a port named like USB001
            // fails the parse and is skipped.
            var networkPrinters = GetNetworkPrinters()
                .Where(x => IPAddress.TryParse(x.Value, out var _));

            foreach (var networkPrinter in networkPrinters)
            {
                result.Add(new NetworkPrinterInfo(networkPrinter.Key, networkPrinter.Value));
            }

            var usbPrinters = _deviceSearcher.SearchDevices();

            // The queues are refreshed after the device search and before the GetPrintQueueNameFor
            // calls below; FindDevices uses the same order.
            _deviceSearcher.RefreshAvailablePrintQueues();

            // Devices whose serial contains the HID POS driver marker are left out of the list.
            foreach (var usbPrinter in usbPrinters.Where(x => !x.UsbDeviceSerial.Contains(HidDrivers.CodiUsbPosPrinterDriver)))
            {
                result.Add(new UsbPrinterInfo(
                    _deviceSearcher.GetPrintQueueNameFor(usbPrinter.UsbVendorId, usbPrinter.UsbProductId, usbPrinter.UsbDeviceSerial),
                    usbPrinter.DevicePath,
                    true));
            }

            return result;
        }

        public IFindDevicesResult FindDevices()
        {
           
            // Reloaded on every call, so a printer disabled in settings takes effect on the next
            // search.
            _disabledPrinters = _disabledPrintersSettingsManager.GetDisabledPrinters()
                .Select(x => x.DevicePath).ToList();

            var deviceTasks = new List<Task<IDeviceDetails>>();
            var zebraUniqIdsToRemove = new List<int>();

            var networkPrinters = GetNetworkPrinters();

            var usbDevices = _deviceSearcher.SearchDevices();

            // For each disabled path, only the first USB device with a matching path is removed.
            foreach (var disabledPrinter in _disabledPrinters)
            {
                usbDevices.Remove(usbDevices.FirstOrDefault(x => x.DevicePath.Equals(disabledPrinter)));
            }

            // Each network printer's port is looked up under two registry keys; the second call
            // uses the USBPRINT enum path as the value name. A printer produces a details task, or
            // a removal id if disabled, for each key where both values are found.
            GetRegistryPrintersDetails(deviceTasks, networkPrinters, zebraUniqIdsToRemove,
                @"SYSTEM\CurrentControlSet\Control\Print\Monitors\Standard TCP/IP Port\Ports\", @"Common Name");
            GetRegistryPrintersDetails(deviceTasks, networkPrinters, zebraUniqIdsToRemove,
                @"SYSTEM\CurrentControlSet\Control\Print\Printers\", @"\CurrentControlSet\Services\USBPRINT\Enum");

            _deviceSearcher.RefreshAvailablePrintQueues();

            GetUsb8PrintersDetails(deviceTasks, usbDevices);

            var devicePathes = usbDevices.Select(x => x.DevicePath).ToList();

            // A path seen last time but missing now is reported for removal, using the UniqId of a
            // placeholder details object built from the path alone.
            foreach (var knownPrinter in _knownPrinters)
            {
                if (!devicePathes.Contains(knownPrinter))
                {
                    var deviceDetails = new ZebraDeviceDetails(knownPrinter, -1, null, null, -1, null, 0);

                    zebraUniqIdsToRemove.Add(deviceDetails.UniqId);
                }
            }

            // Disabled devices were already removed from usbDevices, so a known printer that is
            // disabled now also gets a removal id on this call and is not carried forward.
            _knownPrinters = usbDevices.Select(x => x.DevicePath).ToList();

            // The builder can hand back null instead of a task, so nulls are dropped before the
            // tasks are returned.
            deviceTasks.RemoveAll(x => x == null);

            return new FindDevicesResult { Tasks = deviceTasks, UniqueIdsToRemove = zebraUniqIdsToRemove };
        }

        /// <summary>
        /// Every USB device gets a details task with a printed count of -1 and the print queue name
        /// matched from its vendor id, product id and serial.
        /// </summary>
        private void GetUsb8PrintersDetails(ICollection<Task<IDeviceDetails>> deviceTasks, IList<DeviceSearchResult> usbDevices)
        {
            foreach (var device in usbDevices)
            {
                var printQueueName = _deviceSearcher.GetPrintQueueNameFor(device.UsbVendorId, device.UsbProductId, device.UsbDeviceSerial);

                deviceTasks.Add(_zebraDeviceDetailsBuilder.GetDeviceDetails(device.DevicePath, -1, printQueueName));
            }
        }

        private void GetRegistryPrintersDetails(ICollection<Task<IDeviceDetails>> deviceTasks, 
            IDictionary<string, string> networkPrinters,
            List<int> zebraUniqIdsToRemove,
            string registryKey,
            string pathValueName)
        {
            foreach (var item in networkPrinters)
            {
                // For example, a port named USB001 under the Printers key gives the path
                // SYSTEM\CurrentControlSet\Control\Print\Printers\USB001.
                var registryPath = string.Format(CultureInfo.InvariantCulture, "{0}{1}", registryKey, item.Value);

                var pathStringValue = _deviceSearcher.GetRegistryValue(registryPath, pathValueName, NoValue);
                var printedIntValue = _deviceSearcher.GetRegistryValue(registryPath, @"Printed", NoValue);

                if (pathStringValue != NoValue && printedIntValue != NoValue)
                {
                   
                    // int.Parse throws if the Printed value is not an integer; nothing here
                    // catches it, so the exception leaves FindDevices.
                    var printed = int.Parse(printedIntValue, CultureInfo.InvariantCulture);

                    if (_disabledPrinters.Contains(pathStringValue))
                    {
                        var device = new ZebraDeviceDetails(pathStringValue, printed, null, null, -1, null, 0);
                        zebraUniqIdsToRemove.Add(device.UniqId);
                    }
                    else
                    {
                        deviceTasks.Add(_zebraDeviceDetailsBuilder.GetDeviceDetails(pathStringValue, printed, item.Key));
                    }
                }
            }
        }

        private bool IsZebraPrinter(IRalsalorPrintQueue printQueue)
        {
            // Queues with no driver name are never counted as Zebra printers.
            return printQueue.QueueDriverName != null && _driversNames.Any(x => printQueue.QueueDriverName.Contains(x));
        }

        /// <summary>
        /// Continuation for one print step, which updates the status passed by ref. An
        /// ApiPendingException or a null result leaves the status unchanged, and any other fault
        /// ends the job as failed. Otherwise the reply is parsed and BatchNumber goes up by one.
        /// Example with 3 commands and the header flag still set: at BatchNumber 6 the finish check
        /// fails, then 6 &gt; 5 clears the flag, so the job can finish at step 7 if the printer was
        /// not printing when that step was sent.
        /// </summary>
        private IPrintStepStatus GetStatus(Task<IList<byte[]>> batchTask, bool statusInProgress, ref ThermoPrintStepStatus status)
        {
            var error = false;

            if (batchTask.IsFaulted)
            {
                var ex = batchTask.Exception?.InnerExceptions.LastOrDefault();

                if (ex is ApiPendingException)
                {
                    return status;
                }

                _log.WarnFormat(CultureInfo.CurrentCulture, Resources.FormatException, ex?.Message, ex?.InnerException?.Message);

                status.Finished = true;
                status.IsSucceeded = false;

                return status;
            }

            if (batchTask.Result == null)
            {
                return status;
            }

            // GetPrintStepStatus may already have set Finished because of a printer error; in that
            // case IsSucceeded is set to false just below.
            status = GetPrintStepStatus(status, batchTask.Result, ref error);
            status.BatchNumber++;

            if (status.BatchNumber > status.PrintBatches.Commands.Count
                && !statusInProgress
                && _shouldBePrintHeader == false)
            {
                status.Finished = true;
            }

            if (status.Finished)
            {
                status.IsSucceeded = !error;
            }

            if (status.BatchNumber > status.PrintBatches.Commands.Count + 2)
            {
                _shouldBePrintHeader = false;
            }


            return status;
        }

        /// <summary>
        /// Sends the status query and reads up to ReadBufferSize bytes. A pending API call, an
        /// empty reply or a parse failure gives a null status. Any other fault also disconnects the
        /// connector.
        /// </summary>
        public Task<IPrinterStatus> GetPrinterStatus(IPrinterConnector connector)
        {
            var statusRequest = _printingService.PrinterStatusQuery();

            return _taskFactoryWrapper.CreateTaskContinuation<IPrinterStatus, byte[]>(connector.SendAndRead(statusRequest, ReadBufferSize), 
                x =>
                {
                    if (x.IsFaulted)
                    {
                        var ex = x.Exception?.InnerExceptions.LastOrDefault();

                        if (ex is ApiPendingException)
                        {
                            return null;
                        }

                        _log.WarnFormat(CultureInfo.CurrentCulture, Resources.FormatException, ex?.Message, ex?.InnerException?.Message);

                        if (connector.IsConnected)
                        {
                            connector.Disconnect();
                        }

                        return null;
                    }

                    if (x.Result == null)
                    {
                        return null;
                    }

                    try
                    {
                        var parsedStatus = _printingService.ParseHostStatusResponse(x.Result);

                        return parsedStatus == null ? null : new ZebraPrinterStatus(parsedStatus);
                    }
                    catch (Exception e)
                    {
                        _log.WarnFormat(CultureInfo.CurrentCulture, Resources.FormatException, e.Message, e.InnerException?.Message);
                    }

                    return null;
                });
        }

        public bool IsSupported(IPrinterConnector connector)
        {
            return connector is IZebraPrinterConnector;
        }

        public bool IsSupported(IMarkingDocument document)
        {
            return document.DeviceId == PrintersCodes.Zebra;
        }

        /// <summary>
        /// A previous status that is not a ThermoPrintStepStatus gives a completed task with a null
        /// result. statusInProgress is read before sending, so GetStatus judges completion by the
        /// printer's state before this step. On the first call BatchNumber goes from -1 to 0 and
        /// the header flag is set.
        /// </summary>
        public Task<IPrintStepStatus> DoPrint(IPrinterConnector printerConnector, IPrintStepStatus prevStatus, IDeviceViewModel requestPrinter)
        {
            var thermoStatus = prevStatus as ThermoPrintStepStatus;

            if (thermoStatus == null)
            {
                return _taskFactoryWrapper.FromResult<IPrintStepStatus>(null);
            }

            var statusInProgress = thermoStatus.Status?.IsPrinting ?? false;
            var statusIsError = thermoStatus.Status?.IsError ?? false;

            if (statusInProgress || statusIsError)
            {
                _shouldBePrintHeader = false;
            }

            if (!thermoStatus.IsStarted)
            {
                thermoStatus.BatchNumber++;
                _shouldBePrintHeader = true;
            }

            var printingComands = _printingService.BuildCommands(thermoStatus);

            return _taskFactoryWrapper.CreateTaskContinuation<IPrintStepStatus, IList<byte[]>>(
                printerConnector.SendAndReadMulti(printingComands),
                x => GetStatus(x, statusInProgress, ref thermoStatus));
        }

        public IDeviceViewModel CreateDeviceViewModel(IDeviceDetails deviceDetails)
        {
            return new DeviceViewModel(deviceDetails);
        }

        public int GetMaxBufferSize(IPrinterConnector connector, int deviceCode)
        {
            // Network connectors get 0 and every other connector gets 4194304; deviceCode is not
            // used.
            return connector is INetworkPrinterConnector ? 0 : 4194304;
        }

        /// <summary>
        /// Reads the printer status only when there is exactly one reply; any other number of
        /// replies leaves the status unchanged. A null parse, a parse exception or a printer error
        /// sets isError and Finished.
        /// </summary>
        private ThermoPrintStepStatus GetPrintStepStatus(ThermoPrintStepStatus status, IList<byte[]> responses, ref bool isError)
        {
            if (responses.Count != 1)
            {
                return status;
            }

            try
            {
                var hostStatus = _printingService.ParseHostStatusResponse(responses[0]);

                if(hostStatus == null)
                {

                    isError =  true;
                    status.Finished = true;
                    return status;
                }

                var zebraStatus = new ZebraPrinterStatus(hostStatus);

                status.Status = zebraStatus;
            }
            catch (Exception )
            {

                isError =  true;
                status.Finished = true;
                return status;
            }
          


            // Only reached after status.Status was replaced with the freshly parsed value.
            if (status.Status.IsError)
            {
                isError = true;
                status.Finished = true;
            }

            return status;
        }

        public IPrintStepStatus InitPrint(IMarkingDocument markingDocument, IPrintSettings printSettings, int maxBufferSize, DeviceOptions options)
        {
            // The whole document is turned into commands here. BatchNumber starts at -1 so the
            // first DoPrint raises it to 0, and the status wraps a null host status until a reply
            // arrives.
            return new ThermoPrintStepStatus(_printingService.PrintDocument(markingDocument, maxBufferSize, printSettings, options))
            {
                BatchNumber = -1,
                Status = new ZebraPrinterStatus(null)
            };
        }

        public IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
        {
            return _printingService.PrinterSettings(print, markingDocument, autoSize);
        }
    }
}
