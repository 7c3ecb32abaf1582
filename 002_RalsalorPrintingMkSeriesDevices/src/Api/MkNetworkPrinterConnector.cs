/*
 * Network connector for MK devices that reuses the shared TCP-based base connector and adds a way
 * to point it at another host and port.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Api
{
	using Core.Printing;
	using Core.Wrappers;
	using Printing;
	using Printing.Connector;
	using Printing.Factories;

	public class MkNetworkPrinterConnector : NetworkPrinterConnectorBase, IMkPrinterConnector
	{
		public MkNetworkPrinterConnector(ITaskFactoryWrapper taskFactoryWrapper,
			IPrinterConnectorTaskManagerService printerControllerTaskManagerService,
			ITcpClientWrapperFactory tcpClientWrapperFactory)
			: base(taskFactoryWrapper, printerControllerTaskManagerService, tcpClientWrapperFactory)
		{
		}

		~MkNetworkPrinterConnector()
		{
			Dispose(false);
		}

		public void SetConnectionData(string devicePath, int devicePort)
		{
			lock (Locker)
			{
				// Drops any current connection before storing the new endpoint, all under the
				// shared lock.
				Disconnect();

				DevicePath = devicePath;
				DevicePort = devicePort;
			}
		}
	}
}
