/*
 * Keeps two lists of device queues for the printers pane: devices currently reported online, and
 * devices that went offline while still holding print tasks. Device status events move entries
 * between the two lists. Print status events hand task lists to each device's queue, and both
 * handlers run under one lock. The pane's IsActive flag follows the activation event by comparing
 * pane ids. A device status request is published at construction, after the status subscription is
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.PrintersPane.ViewModels
{
    public class PrintersPaneViewModel : BindableBase, IPrintersPaneViewModel, IActivablePaneViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly object _locker = new object();
        private bool _isActive;
        private readonly ObservableCollection<DevicePrintQueueViewModel> _printingDevicesOnline;
        private readonly ObservableCollection<DevicePrintQueueViewModel> _printingDevicesOffline;

        public PrintersPaneViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            eventAggregator.GetEvent<DevicesStatusEvent>()
                ?.Subscribe(UpdatePrintingActiveDevices, ThreadOption.UIThread);

            // Published after subscribing to DevicesStatusEvent, so the reply reaches
            // UpdatePrintingActiveDevices.
            eventAggregator.GetEvent<DeviceStatusRequestEvent>()
                ?.Publish(true);

            eventAggregator.GetEvent<ActivateSpecificPaneEvent>()
                ?.Subscribe(PaneActivated);

            eventAggregator.GetEvent<PrintStatusEvent>()
                .Subscribe(UpdatePrintStatus, ThreadOption.UIThread);

            _printingDevicesOnline = new ObservableCollection<DevicePrintQueueViewModel>();
            _printingDevicesOffline = new ObservableCollection<DevicePrintQueueViewModel>();
        }

        private void PaneActivated(int paneId)
        {
            IsActive = paneId == PaneId;
        }

        public int PaneId => ActivablePanesIdentifiers.PrintersPane;

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        private void UpdatePrintStatus(IDictionary<IDeviceViewModel, IList<IPrintDocumentTask>> receivedTasks)
        {
            // The lock keeps this handler and UpdatePrintingActiveDevices from changing the two
            // lists at the same time.
            lock (_locker)
            {
                // Offline entries survive only while the status report still lists their device.
                foreach (var item in OfflineDevices.Where(x => !receivedTasks.ContainsKey(x.Device)).ToList())
                {
                    OfflineDevices.Remove(item);
                }

                // Online devices absent from the report keep their entry but lose all shown tasks.
                foreach (var item in OnlineDevices.Where(x => !receivedTasks.ContainsKey(x.Device)))
                {
                    item.Queue.Clear();
                }

                foreach (var taskGroup in receivedTasks)
                {
                    // A non-null result of ProcessAddNew over all known devices adds a new online
                    // queue for this device before it is refreshed.
                    if (null != taskGroup.Key.ProcessAddNew(OnlineDevices.Select(x => x.Device).Concat(OfflineDevices.Select(x => x.Device))))
                    {
                        OnlineDevices.Add(new DevicePrintQueueViewModel(taskGroup.Key, _eventAggregator));
                    }

                    // Online takes precedence: a device found online is refreshed there, and the
                    // offline lookup is skipped.
                    var onlineDevice = OnlineDevices.FirstOrDefault(x => x.Device == taskGroup.Key);
                    if (onlineDevice != null)
                    {
                        onlineDevice.RefreshQueue(taskGroup.Value);
                        continue;
                    }

                    var offlineDevice = OfflineDevices.FirstOrDefault(x => x.Device == taskGroup.Key);
                    offlineDevice?.RefreshQueue(taskGroup.Value);
                }

                // Offline devices whose queue emptied during refresh are dropped. Example: an
                // offline device holding one done task is reported with an empty list.
                // RefreshQueue removes that task, the queue becomes empty, and the device leaves
                // the offline list here.
                foreach (var item in OfflineDevices.Where(x => !x.Queue.Any()).ToList())
                {
                    OfflineDevices.Remove(item);
                }
            }
        }

        private void UpdatePrintingActiveDevices(DevicesModel devicesModel)
        {
            lock (_locker)
            {
                // ---------------------------------------
                // here we check all devices that are used
                // for printing before they went offline
                // ---------------------------------------
                foreach (var item in OnlineDevices.Where(x => !devicesModel.Devices.Contains(x.Device)).ToList())
                {
                    // A departed device with pending tasks moves to the offline list; one with an
                    // empty queue is simply dropped.
                    OnlineDevices.Remove(item);
                    if (item.Queue.Any())
                    {
                        OfflineDevices.Add(item);
                    }
                }

                // ---------------------------------------
                // add the devices that are online now and
                // we are in need of printing tasks
                // ---------------------------------------
				var newDevices = devicesModel.Devices.Where(x => OnlineDevices.All(p => p.Device != x) && OfflineDevices.All(p => p.Device != x))
					.Select(x => new DevicePrintQueueViewModel(x, _eventAggregator)).ToList();
                // Only devices in neither list get a fresh queue, so an offline device that
                // returns is not duplicated here but is recovered below with its queue intact.
                OnlineDevices.AddRange(newDevices);

                // ---------------------------------------
                // check the devices that were printing but
                // became online
                // ---------------------------------------
                var recoveredDevices = OfflineDevices.Where(x => devicesModel.Devices.Contains(x.Device)).ToList();
                // Recovered entries keep their existing queue and command as they move back to the
                // online list.
                OnlineDevices.AddRange(recoveredDevices);
                foreach (var item in recoveredDevices)
                {
                    OfflineDevices.Remove(item);
                }
            }
        }

        public ObservableCollection<DevicePrintQueueViewModel> OnlineDevices => _printingDevicesOnline;
        public ObservableCollection<DevicePrintQueueViewModel> OfflineDevices => _printingDevicesOffline;
    }
}
