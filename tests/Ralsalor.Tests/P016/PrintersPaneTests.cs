/*
 * Checks that the printers pane lists a reported device with its print queue, and that a waiting
 * task can be removed while the first task prints. A devices-status event makes the pane add the
 * device. Two print requests then go to PrintServer, whose Processor starts only the first task
 * and never finishes it, so the second task keeps waiting. UiContext replaces the synchronization
 * context, so work the pane posts to the UI thread runs only when the test pumps it. The previous
 * context is restored in finally.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.PrintersPane.ViewModels;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.ViewModel;
using Xunit;

namespace Ralsalor.Tests.P016
{
    public class PrintersPaneTests
    {
        /// <summary>
        /// The UI thread: posted work runs when the test thread pumps it.
        /// </summary>
        private sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// Posted callbacks wait here; only PumpUntil runs them, on the calling thread.
            /// </summary>
            private readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();

            /// <summary>
            /// Only Post is overridden; Send keeps the base behaviour of running the callback
            /// inline.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _posted.Add(() => d(state));

            /// <summary>
            /// Runs posted work one item at a time until the condition holds, and returns false if
            /// 10 seconds pass first. The condition is checked before each item, so a condition
            /// that is already true returns at once without running queued work. Example: with 3 s
            /// left and nothing posted, TryTake waits up to 3 s and then returns false.
            /// </summary>
            public bool PumpUntil(Func<bool> condition)
            {
                var end = DateTime.Now.AddSeconds(10);
                while (!condition())
                {
                    // The remaining time is recomputed on each turn, so the overall wait stays
                    // within the 10-second deadline.
                    var left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !_posted.TryTake(out var action, left))
                    {
                        return false;
                    }

                    action();
                }

                return true;
            }
        }

        private sealed class TaskFactory : ITaskFactoryWrapper
        {
            /// <summary>
            /// Work runs on the thread pool; every other member throws, so the server fails the
            /// test if it uses anything else.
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
            public int DeviceId => 7;
            public int UniqId => 42;
            /// <summary>
            /// Returns this device when the list does not already hold it, and null otherwise.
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

        private sealed class StartedStatus : IPrintStepStatus
        {
            public bool Finished => false;
            public bool IsSucceeded => false;
            public bool IsStarted { get; set; }
            public bool IsPreparing => false;
            public IPrinterStatus Status => null;
        }

        /// <summary>
        /// Starts the first task of the device and keeps printing it, so later tasks wait.
        /// </summary>
        private sealed class Processor : PrinterProcessorBase
        {
            public Processor() : base(null, null)
            {
            }

            /// <summary>
            /// Handles only devices whose DeviceId is 7, which is what Device reports.
            /// </summary>
            public override bool IsSupported(IDeviceViewModel deviceViewModel) => deviceViewModel.DeviceId == 7;

            /// <summary>
            /// Each task gets a fresh status that is neither started nor finished.
            /// </summary>
            public override void InitPrint(IPrintDocumentTask task) => task.Response.Status = new StartedStatus();

            /// <summary>
            /// Marks only the first task as started and returns false on every call, so no task
            /// completes and later tasks stay queued.
            /// </summary>
            public override bool ProcessPrint(IDeviceViewModel deviceViewModel, IList<IPrintDocumentTask> tasks, int doneTimeout)
            {
                if (tasks.Count > 0)
                {
                    ((StartedStatus)tasks[0].Response.Status).IsStarted = true;
                }

                return false;
            }
        }

        [Fact]
        public void ListsDevicesWithTheirQueuesAndRemovesAWaitingTask()
        {
            var ui = new UiContext();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(ui);
            try
            {
                var eventAggregator = new EventAggregator();
                var pane = new PrintersPaneViewModel(eventAggregator);
                var server = new PrintServer(eventAggregator, new TaskFactory(), new IPrinterProcessor[] { new Processor() });
                var device = new Device();

                eventAggregator.GetEvent<DevicesStatusEvent>().Publish(new DevicesModel(new List<IDeviceViewModel> { device }));
                // Pumping lets the pane's posted update run on this thread.
                Assert.True(ui.PumpUntil(() => pane.OnlineDevices.Count == 1));
                var queue = pane.OnlineDevices.Single();
                Assert.Same(device, queue.Device);

                // Markers with 2, 3 and 1 copies in the ranges, the fourth outside, printed twice.
                var document = new MarkingDocument { Name = "cables" };
                // Four markers with 2, 3, 1 and 5 copies.
                foreach (var copies in new[] { 2, 3, 1, 5 })
                {
                    document.Markers.Add(new Marker { NumberOfCopies = copies });
                }

                var ranges = new List<IPrintRange> { new PrintRange(0, 2), new PrintRange(2, 1) };
                var requests = eventAggregator.GetEvent<PrintDocumentRequestEvent>();
                requests.Publish(new PrintDocumentRequest(document, device, new PrintSettings(2, false, ranges, false)));
                requests.Publish(new PrintDocumentRequest(document, device, new PrintSettings(2, false, ranges, true)));
                // Both requests are published before Run; the test then waits until the pane shows
                // both, with the first started.
                server.Run(10, 50);

                Assert.True(ui.PumpUntil(() => queue.Queue.Count == 2 && queue.Queue[0].IsStarted));
                var printing = queue.Queue[0];
                var waiting = queue.Queue[1];
                Assert.Equal("cables", printing.PrintTaskName);
                // 12 = (2 + 3 + 1) copies of the three markers in the ranges, times 2; the fourth
                // marker's 5 copies are not counted.
                Assert.Equal(12, printing.MarkersToPrint);
                // The second request differs from the first only in its last PrintSettings flag,
                // and it counts 1 marker.
                Assert.Equal(1, waiting.MarkersToPrint);
                // Only a task that has not started may be removed.
                Assert.False(queue.RemoveTaskCommand.CanExecute(printing));
                Assert.True(queue.RemoveTaskCommand.CanExecute(waiting));

                // The pane's update arrives as posted work, so the test pumps until the queue
                // shrinks.
                queue.RemoveTaskCommand.Execute(waiting);

                Assert.True(ui.PumpUntil(() => queue.Queue.Count == 1));
                // The server is shut down once the removal is seen, before the test checks which
                // task remains.
                server.Shutdown();
                Assert.Same(printing, queue.Queue.Single());
                Assert.True(waiting.Task.IsRemoved);
            }
            finally
            {
                // Restoring the previous context keeps this test's UiContext from staying on the
                // thread for later tests.
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
