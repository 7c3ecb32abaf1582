using System;
using System.Collections.Generic;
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
using Ralsalor.Printing.GridReliant.Thermo.Model;
using Ralsalor.Printing.MkSeriesDevices.Api;
using Ralsalor.Printing.MkSeriesDevices.Api.Builders;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.Usb;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    /// <summary>
    /// Device manager of the MK10 and MK10 DH printers: finds them behind the CAB/THERMOMARK print
    /// queues on the network and on USB, reads their status and drives a print job batch by batch,
    /// each step asking the status before it sends the next batch.
    /// </summary>
    public class MkDeviceManager : IDeviceManager
    {
        /// <summary>
        /// USB writes go out in batches of at most 4 MiB; the network takes a job in one batch.
        /// </summary>
        private const int UsbMaxBufferSize = 4194304;

        private readonly IMkSeriesPrintingService _printingService;
        private readonly IMkDeviceDetailsBuilder _deviceDetailsBuilder;
        private readonly IPrintServerWrapper _printServerWrapper;
        private readonly IDeviceSearcher _deviceSearcher;
        private readonly ILog _log;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IDisabledPrintersSettingsManager _disabledPrintersSettingsManager;
        private IList<int> _knownDevices = new List<int>();
        private bool _disposed;

        public MkDeviceManager(IMkSeriesPrintingService printingService, IMkDeviceDetailsBuilder deviceDetailsBuilder, IPrintServerWrapper printServerWrapper,
            IDeviceSearcher deviceSearcher, ILog log, ITaskFactoryWrapper taskFactoryWrapper, IDisabledPrintersSettingsManager disabledPrintersSettingsManager)
        {
            _printingService = printingService;
            _deviceDetailsBuilder = deviceDetailsBuilder;
            _printServerWrapper = printServerWrapper;
            _deviceSearcher = deviceSearcher;
            _log = log;
            _taskFactoryWrapper = taskFactoryWrapper;
            _disabledPrintersSettingsManager = disabledPrintersSettingsManager;
        }

        /// <summary>
        /// The amount command takes up to four digits.
        /// </summary>
        public int MaxCopiesLimit => 9999;

        public IList<IPrinterInfo> GetPrintersInfo()
        {
            var result = new List<IPrinterInfo>();
            foreach (var printer in GetNetworkPrinters())
            {
                result.Add(new NetworkPrinterInfo(printer.Key, printer.Value));
            }

            var usbDevices = _deviceSearcher.SearchDevices();
            _deviceSearcher.RefreshAvailablePrintQueues();
            foreach (var device in usbDevices)
            {
                result.Add(new UsbPrinterInfo(_deviceSearcher.GetPrintQueueNameFor(device.UsbVendorId, device.UsbProductId, device.UsbDeviceSerial),
                    device.DevicePath, true));
            }

            return result;
        }

        /// <summary>
        /// Disabled printers are left out; a printer found at the last search and missing now is
        /// reported for removal.
        /// </summary>
        public IFindDevicesResult FindDevices()
        {
            var disabled = _disabledPrintersSettingsManager.GetDisabledPrinters().Select(x => x.DevicePath).ToList();
            var tasks = new List<Task<IDeviceDetails>>();
            var found = new List<int>();

            foreach (var printer in GetNetworkPrinters().Where(x => !disabled.Contains(x.Value)))
            {
                tasks.Add(_deviceDetailsBuilder.GetDeviceDetails(printer.Value, MkConstants.NetworkPort, printer.Key));
                found.Add(MkDeviceDetails.CreateUniqueId(printer.Value, MkConstants.NetworkPort));
            }

            var usbDevices = _deviceSearcher.SearchDevices().Where(x => !disabled.Contains(x.DevicePath)).ToList();
            _deviceSearcher.RefreshAvailablePrintQueues();
            foreach (var device in usbDevices)
            {
                var queueName = _deviceSearcher.GetPrintQueueNameFor(device.UsbVendorId, device.UsbProductId, device.UsbDeviceSerial);
                tasks.Add(_deviceDetailsBuilder.GetDeviceDetails(device.DevicePath, -1, queueName));
                found.Add(MkDeviceDetails.CreateUniqueId(device.DevicePath, -1));
            }

            var removed = _knownDevices.Where(x => !found.Contains(x)).ToList();
            _knownDevices = found;
            return new FindDevicesResult { Tasks = tasks, UniqueIdsToRemove = removed };
        }

        /// <summary>
        /// Network queues whose port is an IP address, by queue name.
        /// </summary>
        private IDictionary<string, string> GetNetworkPrinters()
        {
            return _printServerWrapper.CreateCabPrintersList()
                .Where(x => IPAddress.TryParse(x.Value, out _))
                .ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Null when the printer does not answer or its answer cannot be read; the connection is
        /// then dropped so that the next query connects anew.
        /// </summary>
        public Task<IPrinterStatus> GetPrinterStatus(IPrinterConnector connector)
        {
            return _taskFactoryWrapper.CreateTaskContinuation<IPrinterStatus, byte[]>(
                connector.SendAndRead(_printingService.PrinterStatusQuery(), MkPrinterConnectorCommandBuilder.StatusReplyLength),
                task =>
                {
                    if (task.IsFaulted || task.Result == null)
                    {
                        var exception = task.Exception?.InnerExceptions.LastOrDefault();
                        if (!(exception is ApiPendingException))
                        {
                            _log.Warn(exception?.Message, exception);
                            if (connector.IsConnected)
                            {
                                connector.Disconnect();
                            }
                        }

                        return null;
                    }

                    try
                    {
                        return new MkPrinterStatus(_printingService.ParsePrinterStatusResponse(task.Result));
                    }
                    catch (Exception exception) when (exception is NotSupportedException || exception is IndexOutOfRangeException)
                    {
                        _log.Warn(exception.Message, exception);
                        return null;
                    }
                });
        }

        public bool IsSupported(IPrinterConnector connector)
        {
            return connector is IMkPrinterConnector;
        }

        public bool IsSupported(IMarkingDocument document)
        {
            return document.DeviceId == PrintersCodes.Mk10 || document.DeviceId == PrintersCodes.Mk10Dh;
        }

        public IPrintDialogPrinterSettings PrinterSettings(bool print, IMarkingDocument markingDocument, decimal autoSize)
        {
            return _printingService.PrinterSettings(print, markingDocument, autoSize);
        }

        /// <summary>
        /// The batch number starts at -1: the first DoPrint makes it 0 and sends the first batch.
        /// </summary>
        public IPrintStepStatus InitPrint(IMarkingDocument markingDocument, IPrintSettings printSettings, int maxBufferSize, DeviceOptions options)
        {
            return new ThermoPrintStepStatus(_printingService.PrintDocument(markingDocument, maxBufferSize, printSettings, options))
            {
                BatchNumber = -1,
                Status = new MkPrinterStatus(null)
            };
        }

        /// <summary>
        /// One step: the status query, then the next batch unless the printer was printing at the
        /// last step. The job ends, succeeded, once every batch is sent and the printer reports it
        /// is no longer printing; a printer error or a failed exchange ends it failed.
        /// </summary>
        public Task<IPrintStepStatus> DoPrint(IPrinterConnector printerConnector, IPrintStepStatus prevStatus, IDeviceViewModel requestPrinter)
        {
            var status = prevStatus as ThermoPrintStepStatus;
            if (status == null)
            {
                return _taskFactoryWrapper.FromResult<IPrintStepStatus>(null);
            }

            if (!status.IsStarted)
            {
                status.BatchNumber++;
            }

            var wasPrinting = status.Status?.IsPrinting == true;
            var commands = _printingService.BuildCommands(status);
            return _taskFactoryWrapper.CreateTaskContinuation<IPrintStepStatus, IList<byte[]>>(
                printerConnector.SendAndReadMulti(commands),
                task => GetStatus(task, wasPrinting, status));
        }

        private IPrintStepStatus GetStatus(Task<IList<byte[]>> task, bool wasPrinting, ThermoPrintStepStatus status)
        {
            if (task.IsFaulted)
            {
                var exception = task.Exception?.InnerExceptions.LastOrDefault();
                if (exception is ApiPendingException)
                {
                    return status;
                }

                _log.Warn(exception?.Message, exception);
                status.Finished = true;
                status.IsSucceeded = false;
                return status;
            }

            if (task.Result == null || task.Result.Count == 0)
            {
                return status;
            }

            try
            {
                status.Status = new MkPrinterStatus(_printingService.ParsePrinterStatusResponse(task.Result[0]));
            }
            catch (Exception exception) when (exception is NotSupportedException || exception is IndexOutOfRangeException)
            {
                _log.Warn(exception.Message, exception);
                status.Finished = true;
                status.IsSucceeded = false;
                return status;
            }

            if (status.Status.IsError)
            {
                status.Finished = true;
                status.IsSucceeded = false;
                return status;
            }

            // The batch went out only when the printer was not printing; otherwise the same batch
            // is tried again at the next step.
            if (!wasPrinting)
            {
                status.BatchNumber++;
            }

            // The status read in the step after the last batch tells whether the printer is done.
            if (status.BatchNumber > status.PrintBatches.Commands.Count && !status.Status.IsPrinting)
            {
                status.Finished = true;
                status.IsSucceeded = true;
            }

            return status;
        }

        public IDeviceViewModel CreateDeviceViewModel(IDeviceDetails deviceDetails)
        {
            return new DeviceViewModel(deviceDetails);
        }

        public int GetMaxBufferSize(IPrinterConnector connector, int deviceCode)
        {
            return connector is INetworkPrinterConnector ? 0 : UsbMaxBufferSize;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _deviceDetailsBuilder.Dispose();
            }

            _disposed = true;
        }
    }
}
