/*
 * Abstract USB connector for T-series printers that sends a command and then waits for a reply
 * whose first two bytes repeat the command's first two bytes. Both steps run under the base
 * class's Locker, so a send and its reply cannot interleave with another exchange. The lock taken
 * in WaitForDataStart re-enters the same monitor on the same thread.
 */
using System.Globalization;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Usb;
using Ralsalor.Printing.Usb.Connector;

namespace Ralsalor.Printing.TSeriesDevices.UsbApi
{
    public abstract class RalsalorPrinterConnector : UsbPrinterConnectorBase, IRalsalorPrinterConnector
    {
        protected RalsalorPrinterConnector(INativeFileAccessWrapper nativeFileAccessWrapper,
            ITaskFactoryWrapper taskFactoryWrapper,
                IPrinterConnectorTaskManagerService printerControllerTaskManagerService)
            : base(nativeFileAccessWrapper, taskFactoryWrapper, printerControllerTaskManagerService)
        {
        }

        public void SetInterfaceName(string interfaceName)
        {
            // The interface name is used directly as the base connector's device path.
            SetDevicePath(interfaceName);
        }

        private int WaitForDataStart(byte[] data, int maxReadAmount, byte firstByte, byte secondByte)
        {
            lock (Locker)
            {
                bool startedReceiving = false;
                int receivedData = -1;
                // Reads again until a reply starts with 0 or with the expected pair, or until a
                // read returns 0 bytes. For example, after sending 5,7, a reply starting 5,9 is
                // dropped and read again. The returned count covers only the last read.
                while (!startedReceiving && receivedData != 0)
                {
                    receivedData = ReadToBuffer(data, maxReadAmount);
                    // Needs at least two bytes in data, since data[1] is read whenever data[0]
                    // equals firstByte.
                    startedReceiving = data[0] == 0 || (data[0] == firstByte && data[1] == secondByte);
                }
                return receivedData;
            }
        }

        protected override byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
        {
            lock (Locker)
            {
                int sentData = SendInternal(sendBuffer, 0, sendBuffer.Length);
                if (sentData != sendBuffer.Length)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.NotSuccessfulByteSending, sentData, sendBuffer.Length));
                }
                var buffer = new byte[minReadAmount];
                int receivedData = WaitForDataStart(buffer, minReadAmount, sendBuffer[0], sendBuffer[1]);
                // A wait that ended on an empty read returns 0 here, so it is reported as a
                // receive failure whenever minReadAmount is positive.
                if (receivedData != minReadAmount)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.NotSuccessfulByteReceiving, receivedData, minReadAmount));
                }
                return buffer;
            }
        }
    }
}
