/*
 * Runs the print server with two processors, a device and a three-step status, all minimal
 * implementations, and follows one request through the queue the server publishes. The request
 * event carries the device. The processor whose IsSupported accepts the device's id initializes
 * the task once and is then called until three steps mark it done. Snapshots of each published
 * queue are taken under a lock because they arrive from server threads. They show the device
 * listed while printing, then listed as done, then removed, and an event set on removal ends the
 * wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Xunit;

namespace Ralsalor.Tests.P011
{
    public class PrintServerTests
    {
        private sealed class TaskFactory : ITaskFactoryWrapper
        {
            /// <summary>
            /// Only CreateTask does work, on the thread pool. The other members throw
            /// NotSupportedException, so a server path reaching one would fail rather than silently
            /// skip.
            /// </summary>
            public Task CreateTask(Action action) => Task.Run(action);
            public Task StartNewTaskWithLockedGuiAndContinueInGuiThread(Action action, Action uiAction, string lockUiMessage) => throw new NotSupportedException();
            public Task AwaitTaskWithLockedGuiAndContinueInGuiThread(Func<Task> action, Action uiAction, string lockUiMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(Action action, string lockUiMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedDialogAndContinueInDialogThread(Action action, Action uiAction, string lockDialogMessage) => throw new NotSupportedException();
            public Task StartNewTaskWithLockedUi(Action action, string lockUiMessage) => throw new NotSupportedException();
            public Task CreateTaskWithContinuation<T>(Func<T> function, Action<Task<T>> continuation) => throw new NotSupportedException();
            public Task<T> CreateTaskWithReturnValue<T>(Func<T> function) => throw new NotSupportedException();
            public Task<T> StartNewTaskStaApartment<T>(Func<T> function) => throw new NotSupportedException();
            public Task<TResult> CreateTaskContinuation<TResult, TArg>(Task<TArg> task, Func<Task<TArg>, TResult> continuation) => throw new NotSupportedException();
            public Task CreateTaskContinuation<T>(Task<T> task, Action<Task<T>> continuation) => throw new NotSupportedException();
            public Task<TResult> FromResult<TResult>(TResult value) => throw new NotSupportedException();
            public Task CreateFireAndForget(Action action, Action onDoneAction) => throw new NotSupportedException();
        }

        private sealed class Device : IDeviceViewModel
        {
            public int DeviceId { get; set; }
            public int UniqId { get; set; }
            /// <summary>
            /// Device does not override Equals, so Contains compares by reference: the same
            /// instance yields null and any other device yields itself.
            /// </summary>
            public IDeviceViewModel ProcessAddNew(IEnumerable<IDeviceViewModel> existingPrinters) => existingPrinters.Contains(this) ? null : this;
            public string DataTemplateName => null;
            public void Update(IDeviceDetails deviceDetails) { }
            public void Update(IPrinterStatus printerStatus) { }
            public void UpdateImmediateError(ImmediateDeviceErrorInformationEventArgs args) { }
            public bool IsOnline => true;
            public int DeviceCode => 0;
            public string Name => "printer";
            public string ModelName => "model";
            public bool IsPrinting => false;
            public bool IsError => false;
            public bool IsProcessing { get; set; }
            public bool IsRibbonValid => true;
            public string RibbonName => null;
            public int RibbonAmountInPercentages => 100;
            public string ErrorMessage => null;
            public IPrinterConnector Connector => null;
            public IDeviceDetails DeviceDetails => null;
            public DateTime LastResponsive => DateTime.Now;
            public bool IsDefault { get; set; }
        }

        private sealed class StepStatus : IPrintStepStatus
        {
            public int Steps { get; set; }
            /// <summary>
            /// Three steps finish a task. Success and finishing are the same condition here, and
            /// any step at all counts as started.
            /// </summary>
            public bool Finished => Steps == 3;
            public bool IsSucceeded => Finished;
            public bool IsStarted => Steps > 0;
            public bool IsPreparing => false;
            public IPrinterStatus Status => null;
        }

        /// <summary>
        /// Prints a job in three steps, as a device module's processor does through its device.
        /// </summary>
        private sealed class Processor : PrinterProcessorBase
        {
            private readonly int _deviceId;

            public Processor(int deviceId) : base(null, null)
            {
                _deviceId = deviceId;
            }

            public int Inits { get; private set; }

            public int Steps { get; private set; }

            /// <summary>
            /// Matches only by DeviceId, so with ids 1 and 7 exactly one processor supports the
            /// test device.
            /// </summary>
            public override bool IsSupported(IDeviceViewModel deviceViewModel) => deviceViewModel.DeviceId == _deviceId;

            public override void InitPrint(IPrintDocumentTask task)
            {
                Inits++;
                // Each task gets its own counter. ProcessPrint casts the status back to
                // StepStatus, so InitPrint must have run on that task first.
                task.Response.Status = new StepStatus();
            }

            public override bool ProcessPrint(IDeviceViewModel deviceViewModel, IList<IPrintDocumentTask> tasks, int doneTimeout)
            {
                // Runs before the checks so that tasks the base cleans up are gone. The method
                // returns true only once the list is empty; a list holding only done tasks returns
                // false.
                CleanUpDoneTasks(tasks, doneTimeout);
                if (tasks.Count == 0)
                {
                    return true;
                }

                var task = tasks.FirstOrDefault(e => !e.IsDone);
                if (task == null)
                {
                    return false;
                }

                // Steps counts only calls that found an unfinished task: steps 1 and 2 leave
                // IsDone false, and step 3 reaches Finished and sets it true.
                Steps++;
                var status = (StepStatus)task.Response.Status;
                status.Steps++;
                task.IsDone = status.Finished;
                return false;
            }
        }

        [Fact]
        public void PrintsAQueuedRequestStepByStepOnTheSupportingProcessorAndPublishesTheQueue()
        {
            var eventAggregator = new EventAggregator();
            var other = new Processor(1);
            var thermo = new Processor(7);
            var server = new PrintServer(eventAggregator, new TaskFactory(), new IPrinterProcessor[] { other, thermo });
            var device = new Device { DeviceId = 7, UniqId = 42 };
            var snapshots = new List<(bool Listed, bool Done)>();
            var emptied = new ManualResetEventSlim();

            // The true argument keeps Prism's strong reference to the lambda, so it is not
            // collected while the server publishes.
            eventAggregator.GetEvent<PrintStatusEvent>().Subscribe(queue =>
            {
                lock (snapshots)
                {
                    // The task list is copied before inspection. A missing device becomes an empty
                    // list, so that snapshot reads (false, false).
                    var tasks = queue.TryGetValue(device, out var list) ? list.ToList() : new List<IPrintDocumentTask>();
                    snapshots.Add((queue.ContainsKey(device), tasks.Any(t => t.IsDone)));
                    // Requires a done snapshot first, so a queue published before the request was
                    // listed does not count as emptied.
                    if (snapshots.Any(s => s.Done) && !queue.ContainsKey(device))
                    {
                        emptied.Set();
                    }
                }
            }, true);

            eventAggregator.GetEvent<PrintDocumentRequestEvent>().Publish(new PrintDocumentRequest(null, device, null));
            server.Run(10, 50);

            // Bounded wait: a server that never drops the device fails here after ten seconds
            // instead of hanging.
            Assert.True(emptied.Wait(TimeSpan.FromSeconds(10)));
            server.Shutdown();

            Assert.Equal(1, thermo.Inits);
            // Exactly three, so the processor was not handed the task as unfinished again after it
            // was done.
            Assert.Equal(3, thermo.Steps);
            // Device id 7 never matched the other processor, so it saw no work.
            Assert.Equal(0, other.Inits + other.Steps);
            lock (snapshots)
            {
                // Listed while printing, listed as done for the done time-out, then dropped.
                Assert.Contains((true, false), snapshots);
                Assert.Contains((true, true), snapshots);
                Assert.Equal((false, false), snapshots.Last());
            }
        }
    }
}
