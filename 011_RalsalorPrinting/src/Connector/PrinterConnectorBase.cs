using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Printing.Connector
{
    /// <summary>
    /// The transport-independent part of a printer connector: every exchange runs as a task, one
    /// at a time under Locker, and the task manager tells whether the connector is still busy
    /// with the last one. Derived connectors do the actual writing and reading.
    /// </summary>
    public abstract class PrinterConnectorBase : IDisposable
    {
        private readonly object _locker = new object();
        private readonly Guid _id = Guid.NewGuid();
        private readonly IPrinterConnectorTaskManagerService _printerConnectorTaskManagerService;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private bool _disposed;

        protected PrinterConnectorBase(IPrinterConnectorTaskManagerService printerConnectorTaskManagerService, ITaskFactoryWrapper taskFactoryWrapper)
        {
            _printerConnectorTaskManagerService = printerConnectorTaskManagerService;
            _taskFactoryWrapper = taskFactoryWrapper;
        }

        public Guid Id => _id;

        public abstract string Name { get; }

        /// <summary>
        /// Held for a whole exchange, so no other request gets between a command and its reply.
        /// </summary>
        public object Locker => _locker;

        public bool IsBusy => !_printerConnectorTaskManagerService.Request();

        protected bool Disposed
        {
            get { return _disposed; }
            set { _disposed = value; }
        }

        public Task<int> Send(byte[] buffer)
        {
            return Send(buffer, 0, buffer.Length);
        }

        public Task<int> Send(byte[] buffer, int offset, int count)
        {
            return StartExchange(() => SendInternal(buffer, offset, count));
        }

        public Task<byte[]> SendAndRead(byte[] sendBuffer, int readAmount)
        {
            return SendAndRead(sendBuffer, readAmount, readAmount);
        }

        public Task<byte[]> SendAndRead(byte[] sendBuffer, int minReadAmount, int maxReadAmount)
        {
            return StartExchange(() => SendAndReadInternal(sendBuffer, minReadAmount, maxReadAmount));
        }

        /// <summary>
        /// Runs the commands in order and returns the reply of each command that reads one. A
        /// command whose pre-action or reply check fails ends the exchange: the replies so far,
        /// its own included, are returned, so the caller sees what the device answered.
        /// </summary>
        public Task<IList<byte[]>> SendAndReadMulti(IList<IPrinterConnectorCommand> commands)
        {
            return StartExchange(() => RunCommands(commands));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            Disposed = true;
        }

        /// <summary>
        /// Writes count bytes of buffer from offset and returns the number written.
        /// </summary>
        protected abstract int SendInternal(byte[] buffer, int offset, int count);

        /// <summary>
        /// Writes the buffer and returns the reply, at least minReadAmount and at most
        /// maxReadAmount bytes.
        /// </summary>
        protected abstract byte[] SendAndReadInternal(byte[] sendBuffer, int minReadAmount, int maxReadAmount);

        private IList<byte[]> RunCommands(IList<IPrinterConnectorCommand> commands)
        {
            lock (Locker)
            {
                var replies = new List<byte[]>();
                foreach (var command in commands)
                {
                    var succeeded = command.Run(SendAndReadInternal, SendInternal);
                    if (command.NeedResult)
                    {
                        replies.Add(command.ReadBuffer);
                    }

                    if (!succeeded)
                    {
                        break;
                    }

                    if (command.PostCommandDelay > 0)
                    {
                        Thread.Sleep(command.PostCommandDelay);
                    }
                }

                return replies;
            }
        }

        private Task<T> StartExchange<T>(Func<T> exchange)
        {
            var task = _taskFactoryWrapper.CreateTaskWithReturnValue(() =>
            {
                lock (Locker)
                {
                    return exchange();
                }
            });
            _printerConnectorTaskManagerService.SetWorkingTask(task, Name);
            return task;
        }
    }
}
