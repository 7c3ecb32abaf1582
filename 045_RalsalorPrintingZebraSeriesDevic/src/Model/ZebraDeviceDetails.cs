/*
 * Describes one Zebra printer, identified by a device path and port, by filling the shared
 * device-details base and deriving a numeric identity from those two values. Each instance starts
 * out marked online.
 */
using System.Globalization;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.ZebraSeriesDevices.Properties;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model {
	public class ZebraDeviceDetails : DeviceDetailsBase, IZebraDeviceDetails {
		private readonly int _devicePort;
		private readonly string _devicePath;
		public int DevicePort => _devicePort;

		public string DevicePath => _devicePath;

		/// <summary>
		/// The base receives 0 as its last argument, and DotsPerMillimeter is then set from the
		/// parameter in the body.
		/// </summary>
		public ZebraDeviceDetails(string devicePath, int devicePort, string modelName, string userPrinterName, int deviceId, IPrinterConnector connector, int dotsPerMillimeter) : base(deviceId, modelName, userPrinterName, connector, 0) {
			_devicePath = devicePath;
			_devicePort = devicePort;
			ModelName = modelName;
			Name = userPrinterName;
			Connector = connector;
			DeviceId = deviceId;
			DotsPerMillimeter = dotsPerMillimeter;
			IsOnline = true;
			// UniqId is the hash of the text "path_port": for example, path P with port 9100
			// hashes "P_9100". Two details with the same path and port therefore get the same id
			// within a run.
			UniqId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", DevicePath, DevicePort).GetHashCode();
			DataTemplateName = Resources.TemplateNameDeviceListView;
		}
	}
}
