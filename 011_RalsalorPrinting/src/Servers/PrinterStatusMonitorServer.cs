using System;
using System.Collections.Generic;
using System.Threading;
using Prism.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Searches all printer sources in a background loop and publishes the devices found, and
    /// answers DeviceStatusRequestEvent with the last result.
    /// </summary>
    public class PrinterStatusMonitorServer : IPrinterStatusMonitorServer
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IPrintService _printService;
        private readonly object _locker = new object();
        private DevicesModel _devicesModel;
        private int _interval;
        private bool _run;

        public PrinterStatusMonitorServer(IEventAggregator eventAggregator, ITaskFactoryWrapper taskFactoryWrapper, IPrintService printService)
        {
            _eventAggregator = eventAggregator;
            _taskFactoryWrapper = taskFactoryWrapper;
            _printService = printService;

            _eventAggregator.GetEvent<DeviceStatusRequestEvent>()?.Subscribe(OnDeviceStatusRequest, true);
        }

        public void Run(int interval)
        {
            _interval = interval;
            _run = true;

            _taskFactoryWrapper.CreateTask(RunServer);
        }

        public void Shutdown()
        {
            // Stops the loop after the current pass; the last result is still handed out on request.
            _run = false;
        }

        private void RunServer()
        {
            while (_run)
            {
                Refresh();

                Thread.Sleep(_interval);
            }
        }

        private void Refresh()
        {
            var devices = new List<IDeviceViewModel>();

            // One task per printer source; a source that fails this pass adds no devices, the
            // others are still shown.
            foreach (var task in _printService.FindPrinters())
            {
                try
                {
                    devices.AddRange(task.Result.Devices);
                }
                catch (AggregateException)
                {
                }
            }

            var devicesModel = new DevicesModel(devices);
            lock (_locker)
            {
                _devicesModel = devicesModel;
            }

            _eventAggregator.GetEvent<DevicesStatusEvent>()?.Publish(devicesModel);
        }

        private void OnDeviceStatusRequest(bool request)
        {
            DevicesModel devicesModel;
            lock (_locker)
            {
                // Before the first search has finished the answer is an empty device list.
                devicesModel = _devicesModel ?? new DevicesModel(new List<IDeviceViewModel>());
            }

            _eventAggregator.GetEvent<DevicesStatusEvent>()?.Publish(devicesModel);
        }
    }
}
