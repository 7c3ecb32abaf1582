using System;
using System.Globalization;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Connector;

namespace Ralsalor.Printing.Usb.Connector
{
    /// <summary>
    /// A printer reached over USB: the device path is opened through the native file wrapper on
    /// first use, written with SendInternal and read one device answer at a time into ReadBuffer.
    /// Derived connectors decide how an answer is matched to its command (SendAndReadInternal).
    /// </summary>
    public abstract class UsbPrinterConnectorBase : PrinterConnectorBase, IUsbPrinterConnector
    {
        /// <summary>
        /// Milliseconds an overlapped read waits for the device before it counts as empty.
        /// </summary>
        private const int ReadTimeout = 2000;

        private static readonly IntPtr InvalidHandle = new IntPtr(-1);

        private readonly INativeFileAccessWrapper _nativeFileAccessWrapper;
        private IntPtr _handle = IntPtr.Zero;
        private string _devicePath;
        private byte[] _readBuffer;

        protected UsbPrinterConnectorBase(INativeFileAccessWrapper nativeFileAccessWrapper,
            ITaskFactoryWrapper taskFactoryWrapper,
            IPrinterConnectorTaskManagerService printerConnectorTaskManagerService)
            : base(printerConnectorTaskManagerService, taskFactoryWrapper)
        {
            _nativeFileAccessWrapper = nativeFileAccessWrapper;
        }

        public string DevicePath
        {
            get { return _devicePath; }
        }

        public override string Name => DevicePath;

        public bool IsConnected
        {
            get
            {
                lock (Locker)
                {
                    return IsValid(_handle);
                }
            }
        }

        /// <summary>
        /// Size of one read from the device; answers longer than this need a derived connector
        /// with a bigger buffer.
        /// </summary>
        protected virtual int ReadBufferSize => 512;

        /// <summary>
        /// Holds the last answer read from the device.
        /// </summary>
        protected byte[] ReadBuffer
        {
            get { return _readBuffer; }
            set { _readBuffer = value; }
        }

        /// <summary>
        /// False when no device path is set or the device cannot be opened.
        /// </summary>
        public bool Connect()
        {
            lock (Locker)
            {
                if (IsConnected)
                {
                    return true;
                }

                if (string.IsNullOrEmpty(_devicePath))
                {
                    return false;
                }

                var handle = _nativeFileAccessWrapper.CreateFile(_devicePath, IsAsync());
                if (!IsValid(handle))
                {
                    return false;
                }

                _handle = handle;
                return true;
            }
        }

        public void Disconnect()
        {
            lock (Locker)
            {
                if (IsValid(_handle))
                {
                    _nativeFileAccessWrapper.CloseHandle(_handle);
                }

                _handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Closes the device and forgets its path and last answer, so the connector can be set up
        /// for another device.
        /// </summary>
        public virtual void Clean()
        {
            lock (Locker)
            {
                Disconnect();
                _devicePath = null;
                _readBuffer = null;
            }
        }

        /// <summary>
        /// A new path closes the device opened for the old one.
        /// </summary>
        protected void SetDevicePath(string devicePath)
        {
            lock (Locker)
            {
                if (_devicePath == devicePath)
                {
                    return;
                }

                Disconnect();
                _devicePath = devicePath;
            }
        }

        /// <summary>
        /// True makes the connector open the device overlapped and read with ReadFileAsync.
        /// </summary>
        protected virtual bool IsAsync()
        {
            return false;
        }

        protected override int SendInternal(byte[] buffer, int offset, int count)
        {
            lock (Locker)
            {
                var written = _nativeFileAccessWrapper.WriteFile(GetConnectedHandle(), buffer, offset, count);
                if (written < 0)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Writing to {0} failed.", Name));
                }

                return written;
            }
        }

        /// <summary>
        /// Reads device answers until one passes AssertReadValueIsValid (or the device has nothing
        /// more) and copies at most count bytes of it to buffer. Returns the number copied.
        /// </summary>
        protected virtual int ReadToBuffer(byte[] buffer, int count)
        {
            lock (Locker)
            {
                int read;
                do
                {
                    read = ReclusiveRead();
                }
                while (read > 0 && !AssertReadValueIsValid(read, count, buffer));

                var amount = Math.Min(read, count);
                Array.Copy(ReadBuffer, 0, buffer, 0, amount);
                return amount;
            }
        }

        /// <summary>
        /// False drops the answer just read into ReadBuffer (e.g. a message the device sends on its
        /// own) and makes ReadToBuffer read the next one.
        /// </summary>
        protected virtual bool AssertReadValueIsValid(int read, int expected, byte[] data)
        {
            return true;
        }

        /// <summary>
        /// Reads one answer into ReadBuffer and returns its length; a failed read throws.
        /// </summary>
        protected int ReclusiveRead()
        {
            lock (Locker)
            {
                if (ReadBuffer == null)
                {
                    ReadBuffer = new byte[ReadBufferSize];
                }

                var read = IsAsync() ? ReadFileAsync() : ReadFile();
                if (read < 0)
                {
                    throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Reading from {0} failed.", Name));
                }

                return read;
            }
        }

        /// <summary>
        /// Reads and drops what the device still has to send; returns the number of bytes dropped.
        /// </summary>
        protected virtual int Drain()
        {
            lock (Locker)
            {
                var drained = 0;
                int read;
                do
                {
                    read = ReclusiveRead();
                    drained += read;
                }
                while (read > 0);

                return drained;
            }
        }

        /// <summary>
        /// Waits for one answer and reads it into ReadBuffer; -1 when the read failed.
        /// </summary>
        protected int ReadFile()
        {
            lock (Locker)
            {
                return _nativeFileAccessWrapper.ReadFile(GetConnectedHandle(), ReadBuffer, ReadBuffer.Length);
            }
        }

        /// <summary>
        /// As ReadFile, but an answer that does not come within the read timeout counts as empty (0).
        /// </summary>
        protected int ReadFileAsync()
        {
            lock (Locker)
            {
                return _nativeFileAccessWrapper.ReadFileOverlapped(GetConnectedHandle(), ReadBuffer, ReadBuffer.Length, ReadTimeout);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (disposing)
            {
                Disconnect();
            }

            base.Dispose(disposing);
        }

        private IntPtr GetConnectedHandle()
        {
            if (!IsConnected && !Connect())
            {
                throw new ApiException(string.Format(CultureInfo.InvariantCulture, "Cannot open {0}.", Name));
            }

            return _handle;
        }

        private static bool IsValid(IntPtr handle)
        {
            return handle != IntPtr.Zero && handle != InvalidHandle;
        }
    }
}
