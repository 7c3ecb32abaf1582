/*
 * Keeps an observable collection of device view models in step with a fixed master list, showing
 * only the devices whose ids are requested. Each Apply first removes entries that are no longer
 * wanted, then appends wanted master entries not yet shown; entries that stay keep their position.
 * The second overload also requires every capability flag passed in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.ViewModel
{
    public class DevicesModel
    {
        private readonly IList<IDeviceViewModel> _devices;

        public DevicesModel(IList<IDeviceViewModel> devices)
        {
            _devices = devices;
        }

        public IList<IDeviceViewModel> Devices => _devices;

        public void Apply(ObservableCollection<IDeviceViewModel> devices, IEnumerable<int> deviceIds)
        {
            // The ToList copy lets items be removed without changing the collection being
            // enumerated. For example, with shown {A(1), B(2)}, ids {2, 3} and master {A, B,
            // C(3)}, A is removed here and C is appended below, giving {B, C}.
            foreach (var existedDevice in devices.Where(e => !Devices.Contains(e) || !deviceIds.Contains(e.DeviceId)).ToList())
                devices.Remove(existedDevice);

            // New entries follow master-list order and are appended after the surviving ones.
            var newDevices = Devices.Where(e => deviceIds.Contains(e.DeviceId) && !devices.Contains(e)).ToList();
            devices.AddRange(newDevices);
        }

        /// <summary>
        /// HasFlag requires all flags in deviceCapabilities; passing a zero value matches every
        /// device.
        /// </summary>
        public void Apply(ObservableCollection<IDeviceViewModel> devices, IEnumerable<int> deviceIds, DeviceCapabilities deviceCapabilities)
        {
            foreach (var existedDevice in devices.Where(e => (!Devices.Contains(e) || !deviceIds.Contains(e.DeviceId)) ||
                                                             !e.DeviceDetails.Capabilities.HasFlag(deviceCapabilities))
                                                             .ToList())
                devices.Remove(existedDevice);

            var newDevices = Devices.Where(e => deviceIds.Contains(e.DeviceId) 
                                                && !devices.Contains(e) 
                                                && e.DeviceDetails.Capabilities.HasFlag(deviceCapabilities)).ToList();
            devices.AddRange(newDevices);
        }
    }
}
