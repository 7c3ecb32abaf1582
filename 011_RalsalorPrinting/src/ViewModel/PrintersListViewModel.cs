using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.Events;

namespace Ralsalor.Printing.ViewModel
{
    /// <summary>
    /// All printers found, kept up to date from the device status; busy until the first status
    /// arrives. Keeps the selection while the selected printer stays in the list.
    /// </summary>
    public class PrintersListViewModel : BindableBase, IPrintersListViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ObservableCollection<IDeviceViewModel> _devices = new ObservableCollection<IDeviceViewModel>();
        private IDeviceViewModel _selectedDevice;
        private bool _isBusy = true;

        public PrintersListViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            // Subscribed before the request, so the answer to it is not missed.
            _eventAggregator.GetEvent<DevicesStatusEvent>().Subscribe(OnDevicesStatus, ThreadOption.UIThread);
            _eventAggregator.GetEvent<DeviceStatusRequestEvent>().Publish(true);
        }

        public ObservableCollection<IDeviceViewModel> Devices => _devices;

        public IDeviceViewModel SelectedDevice
        {
            get { return _selectedDevice; }
            set { SetProperty(ref _selectedDevice, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            private set { SetProperty(ref _isBusy, value); }
        }

        public string BusyContent => Properties.Resources.PrintDialogAvailablePrinters;

        public void UnsubscribeEvents()
        {
            _eventAggregator.GetEvent<DevicesStatusEvent>().Unsubscribe(OnDevicesStatus);
        }

        private void OnDevicesStatus(DevicesModel model)
        {
            model.Apply(Devices, model.Devices.Select(e => e.DeviceId).ToList());

            if (SelectedDevice != null && !Devices.Contains(SelectedDevice))
            {
                SelectedDevice = null;
            }

            IsBusy = false;
        }
    }
}
