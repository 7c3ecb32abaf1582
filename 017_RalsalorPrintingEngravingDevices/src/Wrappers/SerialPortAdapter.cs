/*
 * Bridges a serial port wrapper to a request/response API. After Open, each received text chunk is
 * appended to a buffer until a newline completes one or more lines. Each complete line becomes a
 * response through the first factory whose Matches accepts it; alarm, error and door-state
 * responses are raised as events, and all other kinds go to a bounded concurrent queue.
 * GetResponse polls that queue until a response arrives, the wait times out, or Cancel is called.
 * Writes and open, close and state checks share one lock, while incoming-data processing uses a
 * separate one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging;
using Ralsalor.Printing.EngravingDevices.Events;
using Ralsalor.Printing.EngravingDevices.Extensions;
using Ralsalor.Printing.EngravingDevices.Factories.Responses;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.EngravingDevices.Model.Responses;
using Ralsalor.Printing.EngravingDevices.Services;
using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Services;
using Ralsalor.Common.Models;

namespace Ralsalor.Printing.EngravingDevices.Wrappers
{
    /// <summary>
    /// Represents communication between the application and the serial port.
    /// </summary>
    /// <seealso cref="ISerialPortAdapter" />
    public sealed class SerialPortAdapter : ISerialPortAdapter, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SerialPortAdapter"/> class.
        /// </summary>
        /// <param name="serialPortWrapper">The serial port wrapper.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="responseFactories">The response factories.</param>
        public SerialPortAdapter(ISerialPortWrapper serialPortWrapper, ILogger<SerialPortAdapter> logger, IList<ISerialResponseFactory> responseFactories)
        {
            _port = serialPortWrapper;
            _logger = logger;
            _responseFactories = responseFactories;
        }

        #endregion Constructor

        #region Member variables

        /// <summary>
        /// Delimiter that ends one device response; everything after its last occurrence waits in
        /// the buffer for the next chunk.
        /// </summary>
        private const string LINE_END = "\n";
        /// <summary>
        /// Milliseconds slept between queue polls in GetResponse, and also the divisor that turns a
        /// timeout into a poll count.
        /// </summary>
        private const int POLLING_INTERVAL = 4;
        private const int MAX_BUFFER_CHARS = 65536;                // 64K characters buffer
        private const int MAX_QUEUE_BYTES = 65536;                // 64 KB queue
        /// <summary>
        /// Caps the number of queued responses whatever their size; TryEnqueue rejects a response
        /// once either this limit or the byte limit would be exceeded.
        /// </summary>
        private const int MAX_QUEUE_ITEMS = 8192;

        /// <summary>
        /// Holds received text not yet ended by a newline; it is only touched while _buffLock is
        /// held.
        /// </summary>
        private readonly StringBuilder _dataBuffer = new StringBuilder(2048);
        /// <summary>
        /// Responses waiting for GetResponse; _queueBytes and _queueItems mirror its contents and
        /// are updated with Interlocked on every enqueue, dequeue and drain.
        /// </summary>
        private readonly ConcurrentQueue<ISerialResponse> _responseQueue = new ConcurrentQueue<ISerialResponse>();

        /// <summary>
        /// _lock guards port writes, open, close and IsOpen, and _buffLock guards the receive
        /// buffer; the receive handler holds _buffLock and then takes _lock through Write, so here
        /// the two are always acquired in that order.
        /// </summary>
        private readonly object _lock = new object();
        private readonly object _buffLock = new object();

        private readonly IList<ISerialResponseFactory> _responseFactories;
        private readonly ILogger<SerialPortAdapter> _logger;
        private readonly ISerialPortWrapper _port;

        /// <summary>
        /// Counts characters of Message, not encoded bytes.
        /// </summary>
        private int _queueBytes;
        private int _queueItems;

        private EventHandler<DoorStateEventArgs> _doorStateChanged;
        private EventHandler<AlarmEventArgs> _alarmRaised;
        private EventHandler<ErrorMessageEventArgs> _errorMessageRaised;

        /// <summary>
        /// Replaced rather than reset after a cancellation is observed; a Cancel made while nobody
        /// is waiting stays pending and makes the next GetResponse throw at once.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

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
            // Serializes writes with each other and with Open, Close and IsOpen, so within this
            // class a write never overlaps an open or close.
            lock (_lock)
            {
                _port.Write(buffer, offset, count);
                // Logs the whole array in hex, not only the offset/count slice that was written.
                _logger.LogDebug("Pisanie: buffer -> {Buffer}, Port {Port} TH: {ThreadId}", buffer.ToHexString(), _port.PortName, Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        /// <exception cref="ApiException">Could Not Connect to Device on port: + this.port</exception>
        public ISerialResponse GetResponse(int timeout)
        {
            // Converts the timeout into a number of 4 ms polls; for example 1000 ms gives 250
            // polls, and a timeout below 4 gives 0, yet the do/while still checks the queue once.
            int remaining = timeout / POLLING_INTERVAL;
            do
            {
                if (_tokenSource.Token.IsCancellationRequested)
                {
                    // A fresh source is installed before throwing so that later calls are not
                    // cancelled by the same request.
                    _tokenSource = new CancellationTokenSource();

                    throw ApiException.Canceled("Receiving Canceled.");
                }

                if (_responseQueue.TryDequeue(out var data))
                {
                    // Releases the space TryEnqueue reserved, keeping the counters consistent with
                    // the queue contents.
                    Interlocked.Add(ref _queueBytes, -(data.Message?.Length ?? 0));
                    Interlocked.Decrement(ref _queueItems);

                    _logger.LogDebug("Odczytanie: data -> {Data}, Port {Port} TH: {ThreadId}", data.Message.ToHexString(), _port.PortName, Thread.CurrentThread.ManagedThreadId);

                    return data;
                }

                Thread.Sleep(POLLING_INTERVAL);
                remaining--;
            } while (remaining > 0);

            // Reached only after every poll found the queue empty.
            throw new ApiException("Could Not Connect to Device on port: " + _port.PortName + " Timeout.");
        }

        /// <summary>
        /// Determines whether this instance is open.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                lock (_lock)
                {
                    return this._port.IsOpen;
                }
            }
        }

        /// <summary>
        /// Cancels the receiving of next data.
        /// </summary>
        public void Cancel()
        {
            // Only sets the flag; a waiting GetResponse notices it on its next poll, at most about
            // one polling interval later.
            this._tokenSource.Cancel();
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Handles each chunk from the wrapper; the whole buffering, parsing, dispatch and enqueue
        /// sequence runs under _buffLock, so two chunks are never processed at the same time.
        /// </summary>
        private void SerialPort_DataReceived(object sender, DataReceivedEventArgs e)
        {
            lock (_buffLock)
            {
                string chunk = e.Data;
                if (string.IsNullOrEmpty(chunk)) return;

                // Rejects a chunk that would push the buffer past 65536 characters; for example,
                // 65000 buffered plus a 600-character chunk gives 600 > 536, so buffered text and
                // queued responses are dropped.
                if (chunk.Length > MAX_BUFFER_CHARS - _dataBuffer.Length)
                {
                    // Buffer overflow — bail out, caller should retry/discard
                    ClearAndCancel();
                    return;
                }

                // Accumulate into StringBuilder
                _dataBuffer.Append(chunk);
                string buffer = _dataBuffer.ToString();

                // Splits at the last newline: with the buffer "ok\nerr", the complete part is
                // "ok\n" and "err" stays buffered until its own newline arrives.
                int lastIndex = buffer.LastIndexOf(LINE_END, StringComparison.Ordinal);
                // No newline yet, so the whole text stays buffered.
                if (lastIndex < 0) return;

                string completePart   = buffer.Substring(0, lastIndex + LINE_END.Length);
                string remainderPart  = buffer.Substring(lastIndex + LINE_END.Length);

                _dataBuffer.Clear();
                _dataBuffer.Append(remainderPart);

                // Empty entries are removed, so blank lines never reach the factories; carriage
                // returns are not stripped here and remain part of each line.
                var responses = completePart.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var response in responses)
                {
                    // Factory order in the injected list decides which one wins when several
                    // match; a line that no factory matches is skipped without notice.
                    var factory = this._responseFactories.FirstOrDefault(f => f.Matches(response));
                    if (factory == null) continue;

                    var res = factory.Create(response);

                    switch (res.Kind)
                    {
                        // Alarm, error and door-state responses are delivered only as events and
                        // are never queued, so GetResponse cannot return them.
                        case SerialResponseKinds.DeviceAlarm:
                            this._alarmRaised?.Invoke(this, new AlarmEventArgs(res.Message));
                            break;

                        case SerialResponseKinds.DeviceError:
                            this._errorMessageRaised?.Invoke(this, new ErrorMessageEventArgs(res.Message));
                            break;

                        case SerialResponseKinds.DoorState:
                            this._doorStateChanged?.Invoke(this, new DoorStateEventArgs(res.Message));
                            break;

                        default:
                            // Queue push with backpressure check
                            if (!TryEnqueue(res))
                            {
                                // When the queue is full, the buffer and the queue are dropped and
                                // any waiter is cancelled; the remaining lines of this chunk are
                                // discarded as well.
                                ClearAndCancel();
                                return;
                            }
                            break;
                    }

                    // After an error or alarm the pending wait is cancelled and a single 0x21
                    // byte is written to the device.
                    if (res.Kind == SerialResponseKinds.DeviceError || res.Kind == SerialResponseKinds.DeviceAlarm)
                    {
                        // Cancel makes a pending GetResponse throw; Write then takes _lock while
                        // _buffLock is still held.
                        this.Cancel();
                        this.Write(new byte[] { 0x21 }, 0, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Reserves first and checks afterwards, so concurrent callers cannot both slip under the
        /// limit; for example, 65530 queued plus a 10-character message gives 65540, which exceeds
        /// 65536, so the reservation is undone and false is returned.
        /// </summary>
        private bool TryEnqueue(ISerialResponse response)
        {
            int bytes = response.Message?.Length ?? 0;

            // Reserve space atomically
            int newBytes = Interlocked.Add(ref _queueBytes, bytes);
            int newItems = Interlocked.Increment(ref _queueItems);

            if (newBytes > MAX_QUEUE_BYTES || newItems > MAX_QUEUE_ITEMS)
            {
                // Rollback reservation
                Interlocked.Add(ref _queueBytes, -bytes);
                Interlocked.Decrement(ref _queueItems);
                return false;
            }

            this._responseQueue.Enqueue(response);
            return true;
        }

        /// <summary>
        /// Clear the data buffer and cancels the receiving of next data.
        /// </summary>
        private void ClearAndCancel()
        {
            // Called with _buffLock held; the queue is drained with matching counter updates, so
            // the counters drop by exactly what was removed.
            _dataBuffer.Clear();

            while (this._responseQueue.TryDequeue(out var dropped))
            {
                Interlocked.Add(ref _queueBytes, -(dropped.Message?.Length ?? 0));
                Interlocked.Decrement(ref _queueItems);
            }

            this.Cancel();
        }

        #endregion Private methods

        #region Events

        /// <summary>
        /// Explicit interface events keep their handlers in the private fields so the receive
        /// handler can invoke them directly; they are reachable only through ISerialPortAdapter.
        /// </summary>
        event EventHandler<DoorStateEventArgs> ISerialPortAdapter.DoorStateChanged
        {
            add
            {
                this._doorStateChanged += value;
            }

            remove
            {
                this._doorStateChanged -= value;
            }
        }

        event EventHandler<AlarmEventArgs> ISerialPortAdapter.AlarmRaised
        {
            add
            {
                this._alarmRaised += value;
            }

            remove
            {
                this._alarmRaised -= value;
            }
        }

        event EventHandler<ErrorMessageEventArgs> ISerialPortAdapter.ErrorMessageRaised
        {
            add
            {
                this._errorMessageRaised += value;
            }

            remove
            {
                this._errorMessageRaised -= value;
            }
        }

        #endregion Events

        /// <summary>
        /// Close port and clear the resources.
        /// </summary>
        public void Dispose()
        {
            // IsOpen and Close take _lock again; Monitor locks are reentrant, so this nested
            // locking does not block.
            lock (_lock)
            {
                if (this.IsOpen)
                {
                    this.Close();
                }

                this._port?.Dispose();
            }
        }

        /// <summary>
        /// Open port.
        /// </summary>
        public void Open()
        {
            lock (_lock)
            {
                // The handler is attached before the port opens, and both driver buffers are
                // discarded right afterwards, dropping any bytes left from earlier traffic.
                this._port.DataReceived += this.SerialPort_DataReceived;

                this._port.Open();
                this._port.DiscardInBuffer();
                this._port.DiscardOutBuffer();

                _logger.LogDebug("The {Port} port has been opened.", this._port.PortName);
            }
        }

        /// <summary>
        /// Close port.
        /// </summary>
        public void Close()
        {
            lock (_lock)
            {
                // Detaching first stops further chunks from being parsed while the port closes.
                this._port.DataReceived -= this.SerialPort_DataReceived;

                this._port.Close();
                _logger.LogDebug("The {Port} port has been closed.", this._port.PortName);
            }
        }
    }
}
