namespace Ralsalor.Printing.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Prism.Events;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Services;
    using Ralsalor.Core.Wrappers;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Printing.Events;
    using Ralsalor.Printing.Servers;
    using Ralsalor.Printing.ViewModel;

    /// <summary>
    /// Drives the device managers of the device modules: it keeps one device view model per found
    /// printer, so the same object stands for a printer from search to search, and runs print jobs
    /// step by step on the manager that supports the document.
    /// </summary>
    public class PrintService : IPrintService
    {
        private readonly IDeviceManager[] _deviceManagers;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly object _locker = new object();
        private readonly IDictionary<IDeviceManager, List<IDeviceViewModel>> _devices;

        public PrintService(IEventAggregator eventAggregator, ITaskFactoryWrapper taskFactoryWrapper, IDeviceManager[] deviceManagers)
        {
            _taskFactoryWrapper = taskFactoryWrapper;
            _deviceManagers = deviceManagers;
            _devices = deviceManagers.ToDictionary(e => e, e => new List<IDeviceViewModel>());

            eventAggregator.GetEvent<DeviceInvalidatedEvent>()?.Subscribe(OnDeviceInvalidated, true);
        }

        public List<Task<DevicesModel>> FindPrinters()
        {
            return _deviceManagers.Select(manager => _taskFactoryWrapper.CreateTaskWithReturnValue(() => FindPrinters(manager))).ToList();
        }

        public IPrintDialogPrinterSettings GetDeviceSettings(IMarkingDocument document, bool print, decimal autoSize, IDeviceViewModel device)
        {
            return GetDeviceManager(document)?.PrinterSettings(print, document, autoSize);
        }

        public int GetMaxCopiesLimit(IMarkingDocument document)
        {
            return GetDeviceManager(document)?.MaxCopiesLimit ?? 0;
        }

        public void InitPrint(IPrintDocumentTask task)
        {
            var printer = task.Request.Printer;
            var deviceManager = GetDeviceManager(task.Request.MarkingDocument);
            var maxBufferSize = deviceManager.GetMaxBufferSize(printer.Connector, printer.DeviceCode);

            task.Response.Status = deviceManager.InitPrint(task.Request.MarkingDocument, task.Request.Settings, maxBufferSize, printer.DeviceDetails.Options);
        }

        /// <summary>
        /// Sends the next step and waits for it. An ApiException of the exchange reaches the caller
        /// unwrapped.
        /// </summary>
        public void ProcessPrint(IPrintDocumentTask task)
        {
            var printer = task.Request.Printer;
            var deviceManager = GetDeviceManager(task.Request.MarkingDocument);

            var status = deviceManager.DoPrint(printer.Connector, task.Response.Status, printer).GetAwaiter().GetResult();

            // No status means the manager can make no step from the last one, so the job ends.
            if (status == null)
            {
                task.IsDone = true;
                return;
            }

            task.Response.Status = status;
            if (status.Finished)
            {
                task.IsDone = true;
            }
        }

        private IDeviceManager GetDeviceManager(IMarkingDocument document)
        {
            return _deviceManagers.FirstOrDefault(e => e.IsSupported(document));
        }

        private DevicesModel FindPrinters(IDeviceManager deviceManager)
        {
            var result = deviceManager.FindDevices();
            var devices = _devices[deviceManager];

            lock (_locker)
            {
                foreach (var uniqueId in result.UniqueIdsToRemove)
                {
                    devices.RemoveAll(e => e.UniqId == uniqueId);
                }
            }

            foreach (var task in result.Tasks)
            {
                IDeviceDetails deviceDetails;
                try
                {
                    deviceDetails = task.Result;
                }
                catch (AggregateException)
                {
                    // A printer that does not answer is left as it was until the next search.
                    continue;
                }

                // No details means the device is not one of this manager's printers.
                if (deviceDetails == null)
                {
                    continue;
                }

                lock (_locker)
                {
                    var device = devices.FirstOrDefault(e => e.UniqId == deviceDetails.UniqId);
                    if (device != null)
                    {
                        device.Update(deviceDetails);
                    }
                    else
                    {
                        devices.Add(deviceManager.CreateDeviceViewModel(deviceDetails));
                    }
                }
            }

            List<IDeviceViewModel> foundDevices;
            lock (_locker)
            {
                foundDevices = devices.ToList();
            }

            foreach (var device in foundDevices)
            {
                // A connector in the middle of an exchange, for example a print step, is asked
                // again on the next search.
                if (device.Connector == null || device.Connector.IsBusy)
                {
                    continue;
                }

                IPrinterStatus printerStatus;
                try
                {
                    printerStatus = deviceManager.GetPrinterStatus(device.Connector)?.Result;
                }
                catch (AggregateException)
                {
                    continue;
                }

                if (printerStatus != null)
                {
                    device.Update(printerStatus);
                }
            }

            return new DevicesModel(foundDevices);
        }

        /// <summary>
        /// The device is forgotten, so the next search creates it anew.
        /// </summary>
        private void OnDeviceInvalidated(int uniqueId)
        {
            lock (_locker)
            {
                foreach (var devices in _devices.Values)
                {
                    devices.RemoveAll(e => e.UniqId == uniqueId);
                }
            }
        }
    }
}
