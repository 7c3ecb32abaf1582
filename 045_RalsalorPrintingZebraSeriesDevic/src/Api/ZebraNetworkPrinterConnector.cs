using Ralsalor.Core.Wrappers;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Connector;

namespace Ralsalor.Printing.ZebraSeriesDevices.Api
{
    /// <summary>
    /// Zebra Network printer connector.
    /// </summary>
    public class ZebraNetworkPrinterConnector : NetworkPrinterConnectorBase, IZebraPrinterConnector
    {
        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Ralsalor.Printing.ZebraSeriesDevices.Api.ZebraNetworkPrinterConnector"/> class.
        /// </summary>
        /// <param name="taskFactoryWrapper">Task factory wrapper</param>
        /// <param name="printerControllerTaskManagerService">Printer connector task manager service</param>
        public ZebraNetworkPrinterConnector(ITaskFactoryWrapper taskFactoryWrapper, IPrinterConnectorTaskManagerService printerControllerTaskManagerService)
            : base(taskFactoryWrapper, printerControllerTaskManagerService)
        {
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="T:Ralsalor.Printing.ZebraSeriesDevices.Api.ZebraNetworkPrinterConnector"/> class.
        /// </summary>
        ~ZebraNetworkPrinterConnector()
        {
            // The finalizer passes false so that only unmanaged state is released while other
            // managed objects may already be finalized.
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Sets the connection data.
        /// </summary>
        /// <param name="devicePath">Device path</param>
        /// <param name="devicePort">Device port</param>
        public void SetConnectionData(string devicePath, int devicePort)
        {
            // Disconnecting under the lock makes sure no open connection keeps using the old path
            // or port once they change.
            lock (Locker)
            {
                Disconnect();
                DevicePath = devicePath;
                DevicePort = devicePort;
            }
        }
    }
}
