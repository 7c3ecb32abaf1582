/*
 * Runs a background print loop over a dictionary that maps each printer device to its pending
 * print tasks. A request event adds a task to its device's list and a removal event takes one out.
 * Both handlers and every loop pass hold the same lock over that shared dictionary. Run starts the
 * loop through the task factory wrapper. Each pass gives every device's list to the first
 * processor that supports the device, drops the devices that processor reports as deleted, and
 * publishes a copy of the dictionary as a status event.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Prism.Events;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Services;


namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Class PrintServer.
    /// </summary>
    [System.CLSCompliant(false)]
    public class PrintServer : IPrintServer
    {
        /// <summary>
        /// The printing_ interval
        /// </summary>
        private int _printingInterval;

        /// <summary>
        /// The done_ time out
        /// </summary>
        private int _doneTimeOut;

        /// <summary>
        /// The _event aggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The task factory wrapper
        /// </summary>
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;

        /// <summary>
        /// The _printer processors
        /// </summary>
        private readonly IPrinterProcessor[] _printerProcessors;

        /// <summary>
        /// The _locker
        /// </summary>
        private readonly object _locker;

        /// <summary>
        /// The _run
        /// </summary>
        private bool _run;

        /// <summary>
        /// Keys are view model instances, but the add and remove paths find a key by matching
        /// UniqId. The add path's Single expects exactly one key per UniqId.
        /// </summary>
        private readonly IDictionary<IDeviceViewModel, IList<IPrintDocumentTask>> _printQueue;

        /// <summary>
        /// Gets or sets the printing interval.
        /// </summary>
        /// <value>The printing interval.</value>
        private int PrintingInterval
        {
            get
            {
                return _printingInterval;
            }

            set
            {
                _printingInterval = value;
            }
        }

        /// <summary>
        /// Gets or sets the done time out.
        /// </summary>
        /// <value>The done time out.</value>
        private int DoneTimeOut
        {
            get
            {
                return _doneTimeOut;
            }

            set
            {
                _doneTimeOut = value;
            }
        }

        /// <summary>
        /// Gets the locker.
        /// </summary>
        /// <value>The locker.</value>
        public object Locker
        {
            get
            {
                return _locker;
            }
        }

        public PrintServer(IEventAggregator eventAggregator, 
            ITaskFactoryWrapper taskFactoryWrapper,
            IPrinterProcessor[] printerProcessors)
        {
            _eventAggregator = eventAggregator;
            _taskFactoryWrapper = taskFactoryWrapper;
            _printerProcessors = printerProcessors;

            _printQueue = new Dictionary<IDeviceViewModel, IList<IPrintDocumentTask>>();

            var printDocumentRequestEvent = _eventAggregator.GetEvent<PrintDocumentRequestEvent>();

            // The null-conditional calls leave a handler unsubscribed if the aggregator returns no
            // event of that type.
            printDocumentRequestEvent?.Subscribe(NewPrintDocumentRequestHandler);
            _eventAggregator.GetEvent<RemovePrintDocumentTaskEvent>()?.Subscribe(RemovePrintDocumentTask);
            _locker = new object();
        }

        private void RemovePrintDocumentTask(IPrintDocumentTask task)
        {
            lock (Locker)
            {
                // The key is found by UniqId, as when adding; nothing happens if the request's
                // printer has no entry, for example after the loop dropped that device.
                var deviceKey =
                    _printQueue.Keys.FirstOrDefault(e => e.UniqId == task.Request.Printer.UniqId);

                if (deviceKey == null)
                {
                    return;
                }

                // Matches by reference to the exact task object. SingleOrDefault throws if that
                // object appears twice in the list.
                var taskForRemove =
                    _printQueue[deviceKey].SingleOrDefault(t => t == task);

                if (taskForRemove == null)
                {
                    return;
                }

                // The task is flagged as well as taken out of the list, so code still holding this
                // task object can tell that it was withdrawn.
                taskForRemove.IsRemoved = true;
                _printQueue[deviceKey].Remove(taskForRemove);

                // This is a shallow copy: subscribers get their own key set, while the task lists
                // inside it are the same list objects the server keeps changing.
                var devices = _printQueue.ToDictionary(e => e.Key, e => e.Value);

                var printStatusEvent = _eventAggregator.GetEvent<PrintStatusEvent>();

                if (printStatusEvent == null)
                {
                    return;
                }

                printStatusEvent.Publish(devices);
            }
        }

        private void NewPrintDocumentRequestHandler(PrintDocumentRequest request)
        {
            lock (Locker)
            {
                var device = request.Printer;

                // A fresh empty list is stored under this device only when ProcessAddNew, given
                // the current keys, returns non-null. Otherwise the entry already in the
                // dictionary is used.
                if (device.ProcessAddNew(_printQueue.Keys) != null)
                {
                    _printQueue[device] = new List<IPrintDocumentTask>();
                }

                var newTask = new PrintDocumentTask(request);

                // The first processor whose IsSupported accepts the device prepares the task. If
                // no processor supports it, the task is still queued without InitPrint.
                var responsibleProcessor =
                    _printerProcessors.FirstOrDefault(p => p.IsSupported(device));

                responsibleProcessor?.InitPrint(newTask);

                // The task goes under the dictionary's existing key with the printer's UniqId,
                // which may be a different instance from request.Printer. Single throws if no key
                // or several keys match.
                var deviceKey = _printQueue.Keys.Single(e => e.UniqId == device.UniqId);
                _printQueue[deviceKey].Add(newTask);
            }
        }

        /// <summary>
        /// Runs the specified printing interval.
        /// </summary>
        /// <param name="printingInterval">The printing interval.</param>
        /// <param name="doneTimeOut">The done time out.</param>
        public void Run(int printingInterval, int doneTimeOut)
        {
            // PrintingInterval later goes to Thread.Sleep, so it is in milliseconds. DoneTimeOut
            // is only handed on to each processor's ProcessPrint.
            DoneTimeOut = doneTimeOut;
            PrintingInterval = printingInterval;
            _run = true;

            _taskFactoryWrapper.CreateTask(RunServer);
        }

        private void RunServer()
        {
            while (_run)
            {
                Scenario();

                // The sleep happens outside Scenario's lock, so the request and removal handlers
                // can take the lock between passes.
                Thread.Sleep(PrintingInterval);
            }
        }

        private void Scenario()
        {
            lock (Locker)
            {
                // Deleted devices are collected here and removed after the loop, because removing
                // dictionary keys while enumerating Keys would throw.
                var removedDevices = new List<IDeviceViewModel>();

                foreach (var device in _printQueue.Keys)
                {
                    var processor = _printerProcessors.FirstOrDefault(p => p.IsSupported(device));

                    // A device with no supporting processor keeps its tasks untouched and stays in
                    // the queue.
                    if (processor == null)
                    {
                        continue;
                    }

                    var tasks = _printQueue[device];

                    var isDeleted = processor.ProcessPrint(device, tasks, DoneTimeOut);

                    if (isDeleted)
                    {
                        removedDevices.Add(device);
                    }
                }

                foreach (var device in removedDevices)
                {
                    _printQueue.Remove(device);
                }

                // Published on every pass, even when nothing has changed since the last one.
                var devices = _printQueue.ToDictionary(e => e.Key, e => e.Value);

                var printStatusEvent = _eventAggregator.GetEvent<PrintStatusEvent>();

                if (printStatusEvent == null)
                {
                    return;
                }

                printStatusEvent.Publish(devices);
            }
        }

        /// <summary>
        /// Shutdowns this instance.
        /// </summary>
        public void Shutdown()
        {
            // The loop sees the cleared flag only at its next check, after any current pass and
            // sleep have finished.
            _run = false;
        }
    }
}
