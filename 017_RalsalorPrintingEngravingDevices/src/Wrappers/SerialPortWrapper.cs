using System;
using System.IO.Ports;
using Ralsalor.Printing.EngravingDevices.Events;

namespace Ralsalor.Printing.EngravingDevices.Wrappers
{
    /// <summary>
    /// Provides a wrapper around the <see cref="SerialPort" />.
    /// </summary>
    /// <seealso cref="ISerialPortWrapper" />
    public sealed class SerialPortWrapper : ISerialPortWrapper, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortWrapper"/> class.
        /// </summary>
        /// <param name="portName">Name of the port.</param>
        /// <remarks>Baud rate: 115200 Bits per second, Number of stop bits: 1, Parity: None.</remarks>
        public SerialPortWrapper(string portName)
        {
            // 115200 baud, 8 data bits, no parity, one stop bit, RTS/CTS handshake, 1 s read and
            // write timeouts. NewLine is "\r" but only affects the line-based SerialPort methods;
            // replies are split on "\n" elsewhere.
            var port = new SerialPort(portName, 115200, Parity.None, DataBits, StopBits.One)
            {
                ReadTimeout = 1000,
                WriteTimeout = 1000,
                NewLine = "\r",
                Handshake = Handshake.RequestToSend,
            };

            _serialPort = port;
        }

        #endregion Constructors

        #region Member variables

        /// <summary>
        /// Only DataBits, used by the constructor, and Timeout, used by ReadTimeout, are read; the
        /// other values repeat the constructor literals, so edits here do not change the port.
        /// </summary>
        private const int BaudRate = 115200;
        private const Parity SerialParity = System.IO.Ports.Parity.None;
        private const int DataBits = 8;
        private const StopBits SerialStopBits = System.IO.Ports.StopBits.One;
        private const int Timeout = 1000;
        private const int WriteTimeout = 1000;

        private const string NewLine = "\r";

        private readonly SerialPort _serialPort;
        private readonly object _lock = new object();

        #endregion Member variables

        #region Public methods

        /// <summary>
        /// Writes the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="count">The count.</param>
        public void Write(byte[] buffer, int offset, int count)
        {
            // Shares the lock with the receive handler, so a write and a read never overlap on the
            // port.
            lock (_lock)
            {
                _serialPort.Write(buffer, offset, count);
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Raised by SerialPort on a worker thread. It returns early when the port is closed or
        /// nothing is waiting, so subscribers never see an empty read.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (_lock)
            {
                if(!_serialPort.IsOpen || _serialPort.BytesToRead <= 0)
                {
                    return;
                }
                // ReadExisting can split a reply across events; callers must reassemble lines.
                var str = _serialPort.ReadExisting();
                DataReceived?.Invoke(this, new DataReceivedEventArgs(str));
            }
        }

        #endregion Private methods

        #region Event Handling

        /// <summary>
        /// Occurs when [data received].
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;

        #endregion Event Handling

        /// <summary>
        /// Close port and clear the resources.
        /// </summary>
        public void Dispose()
        {
            // Closing first also detaches the receive handler before the port is disposed.
            if (this._serialPort.IsOpen)
            {
                this.Close();
            }

            this._serialPort.Dispose();
        }

        /// <summary>
        /// Open port.
        /// </summary>
        public void Open()
        {
            // Subscribed before Open so no early receive event is lost; repeated Open calls
            // without Close subscribe more than once.
            this._serialPort.DataReceived += this.SerialPort_DataReceived;

            this._serialPort.Open();
        }

        /// <summary>
        /// Close port.
        /// </summary>
        public void Close()
        {
            this._serialPort.DataReceived -= this.SerialPort_DataReceived;

            this._serialPort.Close();
        }

        /// <summary>
        /// Discards the in buffer.
        /// </summary>
        public void DiscardInBuffer()
        {
            this._serialPort.DiscardInBuffer();
        }

        /// <summary>
        /// Discards the out buffer.
        /// </summary>
        public void DiscardOutBuffer()
        {
            this._serialPort.DiscardOutBuffer();
        }

        ///<inheritdoc/>
        public bool IsOpen => this._serialPort.IsOpen;

        ///<inheritdoc/>
        public int BytesToRead => this._serialPort.BytesToRead;

        ///<inheritdoc/>
        public int ReadTimeout => Timeout;

        ///<inheritdoc/>
        public string PortName => this._serialPort.PortName;
    }
}
