/*
 * Holds the device list and selection shared by printer backstage view models. Derived classes
 * fill Devices and DocumentDeviceIds and react to selection through OnSelectedDeviceChanged.
 * SelectDefaultDevice proposes a device but does not assign SelectedDevice itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Core.Printing;
using Prism.Mvvm;

namespace Ralsalor.Printing.ViewModel
{
    public abstract class PrinterBackstageViewModelBase : BindableBase
    {
        private ObservableCollection<IDeviceViewModel> _devices = new ObservableCollection<IDeviceViewModel>();
        private IDeviceViewModel _selectedDevice;
        private readonly IList<int> _documentDeviceIds = new List<int>();
        private bool _isPrinterToMediaAssignmentSupported;
        private string _defaultPrinterUniqueId;

        protected abstract void OnSelectedDeviceChanged();

        public ObservableCollection<IDeviceViewModel> Devices
        {
            get { return _devices; }
            protected set { _devices = value; }
        }

        protected IList<int> DocumentDeviceIds => _documentDeviceIds;
        protected string DefaultPrinterUniqueId { get => _defaultPrinterUniqueId; set => _defaultPrinterUniqueId = value; }

        public IDeviceViewModel SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                // Prism's SetProperty calls OnSelectedDeviceChanged only when the value actually
                // changes.
                SetProperty(ref _selectedDevice, value, OnSelectedDeviceChanged);
            }
        }

        public bool IsPrinterToMediaAssignmentSupported
        {
            get { return _isPrinterToMediaAssignmentSupported; }
            set { SetProperty(ref _isPrinterToMediaAssignmentSupported, value); }
        }

        /// <summary>
        /// An existing selection wins. Otherwise, if no listed device matches a document device id,
        /// the list is emptied, assignment support is turned off and null is returned. Otherwise
        /// the device matching DefaultPrinterUniqueId is returned, or else the first device.
        /// </summary>
        protected IDeviceViewModel SelectDefaultDevice()
        {
            if (SelectedDevice != null)
                return SelectedDevice;

            if (Devices.Count == 0 || !Devices.Any(e => DocumentDeviceIds.Contains(e.DeviceId)))
            {
                Devices.Clear();
                IsPrinterToMediaAssignmentSupported = false;
                return null;
            }

            // UniqId is compared as a string, so a null DefaultPrinterUniqueId falls through to
            // the first device.
            var device = Devices.FirstOrDefault(e => e.UniqId.ToString() == DefaultPrinterUniqueId);
            return device ?? Devices.FirstOrDefault();
        }
    }
}
