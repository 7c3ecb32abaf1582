using System;
using System.Globalization;
using System.Linq;
using Ralsalor.Printing.Usb;
using Ralsalor.Printing.Usb.Connector;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Printing.ZebraSeriesDevices.Api
{
    /// <summary>
    /// Zebra printer connector.
    /// </summary>
    public class ZebraUsbPrinterConnector : UsbPrinterConnectorBase, IZebraPrinterConnector
    {
        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Ralsalor.Printing.ZebraSeriesDevices.Api.ZebraUsbPrinterConnector"/> class.
        /// </summary>
        /// <param name="nativeFileAccessWrapper">Native file access wrapper</param>
        /// <param name="taskFactoryWrapper">Task factory wrapper</param>
        /// <param name="printerControllerTaskManagerService">Printer connector task manager service</param>
        public ZebraUsbPrinterConnector(INativeFileAccessWrapper nativeFileAccessWrapper, ITaskFactoryWrapper taskFactoryWrapper, IPrinterConnectorTaskManagerService printerControllerTaskManagerService)
            : base(nativeFileAccessWrapper, taskFactoryWrapper, printerControllerTaskManagerService)
        {
        }

        #endregion

        #region UsbPrinterConnectorBase implementation

        /// <summary>
        /// Sends and reads.
        /// </summary>
        /// <param name="sendBuffer">Send buffer.</param>
        /// <param name="minReadAmount">Minimum number of bytes to read.</param>
        /// <param name="maxReadAmount">Maximum number of bytes to read.</param>
        protected override byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
        {
            lock (Locker)
            {
                // Try to send.
                int sendResult = SendInternal(sendBuffer, 0, sendBuffer.Length);
                // A short send is treated as a failure rather than retried, so the caller never
                // reads a reply to a partial command.
                if (sendResult != sendBuffer.Length)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Send result didn't return the proper number of bytes. Returned {0}, expecting {1}.", sendResult, sendBuffer.Length));
                }

                // Create read buffer and read.
                byte[] readBuffer = new byte[maxReadAmount];

                // Read immediate number of bytes.
                int totalBytesRead = ReadToBuffer(readBuffer, maxReadAmount);

                // Check to see if we need to read at least some minimum amount of bytes.
                for (int i = 0; totalBytesRead != 0 && (totalBytesRead < minReadAmount && i < 9); i++)
                {
                    // Calculate the number of bytes that we still need to read.
                    int numBytesToRead = minReadAmount - totalBytesRead;

                    // Create a new buffer for the read operation so that it doesn't corrupt the buffer in which the bytes have already been read into.
                    byte[] tempBuffer = new byte[numBytesToRead];

                    // Read the remaining bytes and store the number of bytes that were read.
                    int tempBytesReadLength = ReadToBuffer(tempBuffer, numBytesToRead);

                    // Copy the bytes that were just read into the buffer that will be processed.
                    Array.Copy(tempBuffer, 0, readBuffer, totalBytesRead, tempBytesReadLength);

                    // Calculate the total number of bytes read.
                    totalBytesRead += tempBytesReadLength;
                }

                // Check validity of total bytes read.
                if (totalBytesRead < minReadAmount || totalBytesRead > maxReadAmount)
                {
                    // This exception type is raised only for a byte count out of range; the
                    // details builder ignores it quietly, unlike the ApiException above.
                    throw new ApiPendingException(string.Format(CultureInfo.CurrentCulture, "Total bytes read not within a defined range of {0}:{1}. Total bytes {2}.", minReadAmount, maxReadAmount, totalBytesRead));
                }

                // Only the bytes actually read are returned, so the result can be shorter than the
                // maximum read amount.
                return readBuffer.Take(totalBytesRead).ToArray();
            }
        }

        /// <summary>
        /// Is async?
        /// </summary>
        protected override bool IsAsync()
        {
            // Always true, so reads in this connector go through the asynchronous file read.
            return true;
        }
        #endregion

        /// <summary>
        /// Sets the connection data.
        /// </summary>
        /// <param name="devicePath">Device path</param>
        /// <param name="devicePort">Device port</param>
        public void SetConnectionData(string devicePath, int devicePort)
        {
            // The port is ignored for USB; only the device path identifies the printer.
            SetDevicePath(devicePath);
        }

        #region Implementation

        /// <summary>
        /// Reads the to buffer.
        /// </summary>
        /// <param name="buffer">Buffer</param>
        /// <param name="count">Count</param>
        protected override int ReadToBuffer(byte[] buffer, int count)
        {
            lock (Locker)
            {
                // The shared read buffer is created lazily on first read and reused afterwards.
                if (ReadBuffer == null)
                {
                    ReadBuffer = new byte[ReadBufferSize];
                }

                int bytesRead = IsAsync() ? ReadFileAsync() : ReadFile();
                // A negative count signals a failed read, so no bytes are copied.
                if (bytesRead < 0)
                {
                    throw new ApiException("Failed to read enough bytes from the device.");
                }

                // When more bytes arrive than asked for, they must be an exact multiple of the
                // request, and only the first count bytes are kept. For example 20 bytes with
                // count 10 yields 10, while 15 bytes with count 10 throws.
                if (bytesRead > count)
                {
                    if (bytesRead % count != 0)
                    {
                        throw new ApiException(string.Format(CultureInfo.CurrentCulture, "Read result didn't return the proper number of bytes. Returned {0}, expecting {1}.", bytesRead, count));
                    }

                    Array.Copy(ReadBuffer, 0, buffer, 0, count);
                    return count;
                }

                Array.Copy(ReadBuffer, 0, buffer, 0, bytesRead);
                return bytesRead;
            }
        }
        #endregion
    }
}
