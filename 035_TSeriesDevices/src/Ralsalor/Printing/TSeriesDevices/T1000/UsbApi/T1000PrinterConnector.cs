/*
 * Extends the base USB connector for T1000 printers by matching replies to commands. After a
 * command is sent, reads repeat until a reply echoes the command's first two bytes or has a zero
 * first byte. The class also holds the device code and the backup page settings, and Clean resets
 * the device code to the unknown value -1.
 */
namespace Ralsalor.Printing.TSeriesDevices.T1000.UsbApi
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Core.Printing;
    using Core.Wrappers;
    using Printing.Usb;
    using Printing.TSeriesDevices.UsbApi;
    using Properties;

    public class T1000PrinterConnector : RalsalorPrinterConnector, IT1000PrinterConnector
    {
        private int _deviceCode;
        private int _backupPageSize = 32;
        private int _backupFormatVersion = 1;

        public T1000PrinterConnector(INativeFileAccessWrapper nativeFileAccessWrapper, ITaskFactoryWrapper taskFactoryWrapper, IPrinterConnectorTaskManagerService printerControllerTaskManagerService)
            : base(nativeFileAccessWrapper, taskFactoryWrapper, printerControllerTaskManagerService)
        {
            DeviceCode = -1;
        }

        /// <summary>
        /// Keeps reading into the same buffer until the first byte is zero, the first two bytes
        /// equal commandId and commandKind, or a read returns 0 bytes. It returns the count from
        /// the last read, so a caller sees 0 when the device stopped answering.
        /// </summary>
        private int ReadAndValidateData(byte[] buffer, int toRead, byte commandId, byte commandKind)
        {
            lock (Locker)
            {
                var found = false;
                var result = -1;
                while (!found && result != 0)
                {
                    result = ReadToBuffer(buffer, toRead);
                    found = buffer[0] == 0 ||
                            (buffer[0] == commandId && buffer[1] == commandKind);
                }

                return result;
            }
        }

        /// <summary>
        /// Sends the whole buffer under the connector lock and then reads exactly minReadAmount
        /// bytes; a short send or a short read raises ApiException. sendBuffer must hold at least
        /// two bytes, because they are the command id and kind that a reply has to echo.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2000:Dispose objects before losing scope")]
        protected override byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
        {
            lock (Locker)
            {
                var bytesSent = SendInternal(sendBuffer, 0, sendBuffer.Length);
                if (bytesSent != sendBuffer.Length)
                {
                    throw new ApiException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            Resources.NotAllDataWasSentFormat,
                            bytesSent, 
                            sendBuffer.Length));
                }

                var buffer = new byte[minReadAmount];
                // ReadAndValidateData takes the same lock again, which a C# lock allows on the
                // thread that already holds it.
                var readBytesCount = ReadAndValidateData(buffer, minReadAmount, sendBuffer[0], sendBuffer[1]);
                if (readBytesCount != minReadAmount)
                {
                    throw new ApiException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            Resources.NotAllDataWasReadFormat,
                            readBytesCount, 
                            minReadAmount));
                }

                return buffer;
            }
        }

        public int DeviceCode
        {
            get
            {
                return _deviceCode;
            }

            set
            {
                _deviceCode = value;
            }
        }

        public int BackupPageSize
        {
            get
            {
                return _backupPageSize;
            }

            set
            {
                _backupPageSize = value;
            }
        }

        public int BackupFormatVersion
        {
            get
            {
                return _backupFormatVersion;
            }

            set
            {
                _backupFormatVersion = value;
            }
        }

        public override void Clean()
        {
            base.Clean();
            // Resetting to -1 marks the device code unknown until device details are read again.
            DeviceCode = -1;
        }
    }
}
