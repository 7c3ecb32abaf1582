/*
 * Runs work on a TaskFactory or on a dedicated STA thread and brackets it with Prism lock and
 * unlock events for the GUI, the backstage or a dialog. A locked method publishes a lock event
 * with a message, starts the work, can chain a UI action on the caller's synchronization context,
 * and then chains the unlock. CreateTaskContinue gates each link: a faulted predecessor raises
 * CriticalFailureEvent and is logged in place of the next step. Worker code sets the thread's UI
 * culture from the culture selector before running, and failures go to the error processor or the
 * logger.
 */
namespace Ralsalor.Business.Wrappers
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using Core;
    using Core.Events;
    using Core.Printing;
    using Core.Wrappers;
    using ErrorReporter;
    using Prism.Events;

    [CLSCompliant(false)]
    public class TaskFactoryWrapper : ITaskFactoryWrapper
    {
        private readonly TaskFactory _taskFactory;

        private readonly IEventAggregator _eventAggregator;

        private readonly IErrorProcessor _errorProcessor;

        private readonly _AppDomain _appDomain;

        private readonly ICultureSelectorService _cultureSelectorService;

        private readonly Core.Interaction.ILoggerFacade _logger;

        public TaskFactoryWrapper(TaskFactory taskFactory, IEventAggregator eventAggregator, IErrorProcessor errorProcessor, _AppDomain appDomain, ICultureSelectorService cultureSelectorService, Core.Interaction.ILoggerFacade logger)
        {
            _taskFactory = taskFactory;
            _eventAggregator = eventAggregator;
            _errorProcessor = errorProcessor;
            _appDomain = appDomain;
            _cultureSelectorService = cultureSelectorService;
            _logger = logger;
        }

        /// <summary>
        /// The uiAction continuation uses the synchronization context captured here, so the call
        /// must come from a thread that has one. If the action faults, uiAction is skipped,
        /// CriticalFailureEvent is raised and that continuation completes normally, so the unlock
        /// still follows; if uiAction throws, the unlock link sees a fault and raises
        /// CriticalFailureEvent instead of unlocking.
        /// </summary>
        public Task StartNewTaskWithLockedGuiAndContinueInGuiThread(Action action, Action uiAction, string lockUiMessage)
        {
            _eventAggregator.GetEvent<LockGuiEvent>()
                            .Publish(new LockGuiArgs(true, lockUiMessage));
            var task = this.CreateTask(action).ContinueWith(this.CreateTaskContinue(() => SafeExecution(() => { uiAction(); return true; })), TaskScheduler.FromCurrentSynchronizationContext());
            return this.PublishUnlockGuiEvent(task);
        }

        /// <summary>
        /// Here action is called directly on the calling thread to get its task and is not wrapped
        /// in SafeExecution; the continuations and the unlock work as in the Start variant.
        /// </summary>
        public Task AwaitTaskWithLockedGuiAndContinueInGuiThread(Func<Task> action, Action uiAction, string lockUiMessage)
        {
            _eventAggregator.GetEvent<LockGuiEvent>()
                            .Publish(new LockGuiArgs(true, lockUiMessage));
            var task = action().ContinueWith(this.CreateTaskContinue(() => SafeExecution(() => { uiAction(); return true; })), TaskScheduler.FromCurrentSynchronizationContext());
            return this.PublishUnlockGuiEvent(task);
        }

        public Task StartNewTaskWithLockedBackstageAndContinueInBackstageThread(Action action, Action uiAction, string lockUiMessage)
        {
            _eventAggregator.GetEvent<LockBackstageEvent>()
                            .Publish(new LockGuiArgs(true, lockUiMessage));
            var task = this.CreateTask(action).ContinueWith(this.CreateTaskContinue(() => SafeExecution(() => { uiAction(); return true; })), TaskScheduler.FromCurrentSynchronizationContext());
            return this.PublishUnlockBackstageEvent(task);
        }

        /// <summary>
        /// Runs on a new STA thread instead of the factory and has no UI continuation; a null
        /// action simply completes with true, and the unlock follows unless the thread's work
        /// faulted.
        /// </summary>
        public Task StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(Action action, string lockUiMessage)
        {
            _eventAggregator.GetEvent<LockBackstageEvent>()
                            .Publish(new LockGuiArgs(true, lockUiMessage));
            var task = this.StartNewTaskStaApartment(() =>
            {
                if (action != null)
                {
                    action();
                }

                return true;
            });
            return this.PublishUnlockBackstageEvent(task);
        }

        public Task StartNewTaskWithLockedDialogAndContinueInDialogThread(Action action, Action uiAction, string lockDialogMessage)
        {
            _eventAggregator.GetEvent<LockDialogEvent>()
                            .Publish(new LockGuiArgs(true, lockDialogMessage));
            var task = this.CreateTask(action).ContinueWith(this.CreateTaskContinue(() => SafeExecution(() => { uiAction(); return true; })), TaskScheduler.FromCurrentSynchronizationContext());
            return this.PublishUnlockDialogEvent(task);
        }

        /// <summary>
        /// The unlock is chained straight onto the worker task, so a faulted action raises
        /// CriticalFailureEvent and no unlock event is published.
        /// </summary>
        public Task StartNewTaskWithLockedUi(Action action, string lockUiMessage)
        {
            this._eventAggregator.GetEvent<LockGuiEvent>().Publish(new LockGuiArgs(true, lockUiMessage));
            var task = this.CreateTask(action);
            return this.PublishUnlockGuiEvent(task);
        }

        public Task AwaitTaskWithLockedUi(Func<Task> action, string lockUiMessage)
        {
            this._eventAggregator.GetEvent<LockGuiEvent>().Publish(new LockGuiArgs(true, lockUiMessage));
            var task = action();
            return this.PublishUnlockGuiEvent(task);
        }

        /// <summary>
        /// Each of these three wraps a task in a CreateTaskContinue link; the method group passed
        /// here resolves to the parameterless overload of the same name, which publishes the
        /// unlock.
        /// </summary>
        private Task PublishUnlockGuiEvent(Task task)
        {
            return task.ContinueWith(this.CreateTaskContinue(this.PublishUnlockGuiEvent));
        }

        private Task PublishUnlockBackstageEvent(Task task)
        {
            return task.ContinueWith(this.CreateTaskContinue(this.PublishUnlockBackstageEvent));
        }

        private Task PublishUnlockDialogEvent(Task task)
        {
            return task.ContinueWith(this.CreateTaskContinue(this.PublishUnlockDialogEvent));
        }

        /// <summary>
        /// Only a fault with a non-null Exception takes the failure branch; a canceled or
        /// successful predecessor falls through, sets the UI culture and runs continuation on
        /// whichever thread the link was scheduled on.
        /// </summary>
        private Action<Task> CreateTaskContinue(Action continuation)
        {
            return task =>
            {
                if (task.IsFaulted && task.Exception != null)
                {
                    this._eventAggregator.GetEvent<CriticalFailureEvent>().Publish(true);
                    this._logger.Exception(string.Format(CultureInfo.InvariantCulture, Resource.UnexceptedExceptionPopupMessageFormat, task.Exception));
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = this._cultureSelectorService.ProgramCulture;
                    continuation();
                }
            };
        }

        /// <summary>
        /// The continuation runs whatever the outcome and receives the task, so it has to check for
        /// a fault itself; SafeExecution has already reported any failure.
        /// </summary>
        public Task CreateTaskWithContinuation<T>(Func<T> function, Action<Task<T>> continuation)
        {
            return this._taskFactory.StartNew(() => SafeExecution(function)).ContinueWith(continuation);
        }

        public Task CreateTask(Action action)
        {
            return this._taskFactory.StartNew(() => SafeExecution(() => { action(); return true; }));
        }

        /// <summary>
        /// Uses ApiExecution, so ApiException and ApiPendingException are only logged as warnings
        /// while the returned task still faults with them.
        /// </summary>
        public Task<T> CreateTaskWithReturnValue<T>(Func<T> function)
        {
            return this._taskFactory.StartNew(() => ApiExecution(function));
        }

        /// <summary>
        /// A TaskCompletionSource bridges a dedicated thread to a Task, because thread-pool threads
        /// cannot be set to STA; SafeExecution has already reported any exception before the catch
        /// stores it on the task.
        /// </summary>
        public Task<T> StartNewTaskStaApartment<T>(Func<T> function)
        {
            var tcs = new TaskCompletionSource<T>();
            var thread = new Thread(() =>
            {
                try
                {
                    tcs.SetResult(SafeExecution(function));
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }

        /// <summary>
        /// A null task gives a null result through the null-conditional call instead of throwing.
        /// </summary>
        public Task<TResult> CreateTaskContinuation<TResult, TArg>(Task<TArg> task, Func<Task<TArg>, TResult> continuation)
        {
            return task?.ContinueWith(continuation);
        }

        public Task CreateTaskContinuation<T>(Task<T> task, Action<Task<T>> continuation)
        {
            return task?.ContinueWith(continuation);
        }

        public Task<TResult> FromResult<TResult>(TResult value)
        {
            Thread.CurrentThread.CurrentUICulture = this._cultureSelectorService.ProgramCulture;
            return Task.FromResult(value);
        }

        public Task CreateFireAndForget(Action action)
        {
            Thread.CurrentThread.CurrentUICulture = this._cultureSelectorService.ProgramCulture;
            return this.CreateFireAndForget(action, null);
        }

        /// <summary>
        /// Exceptions from action are caught and logged as a warning with only their message, so
        /// the returned task does not fault because of action. onDoneAction, if given, runs in
        /// finally after success or failure; only an exception from onDoneAction itself faults the
        /// task. The UI culture here is set on the calling thread before the work is queued.
        /// </summary>
        public Task CreateFireAndForget(Action action, Action onDoneAction)
        {
            Thread.CurrentThread.CurrentUICulture = this._cultureSelectorService.ProgramCulture;
            return this._taskFactory.StartNew(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    this._logger.Warn(string.Format(CultureInfo.InvariantCulture, Resource.UnexceptedExceptionPopupMessageFormat, ex.Message));
                }
                finally
                {
                    if (onDoneAction != null)
                    {
                        onDoneAction();
                    }
                }
            });
        }

        /// <summary>
        /// Sets the worker thread's UI culture first so resource lookups inside function use the
        /// program culture; any exception goes to the error processor with the app domain and is
        /// rethrown with its stack trace kept, so the task faults.
        /// </summary>
        private T SafeExecution<T>(Func<T> function)
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = this._cultureSelectorService.ProgramCulture;
                return function();
            }
            catch (Exception ex)
            {
                this._errorProcessor.Process(this._appDomain, ex);
                throw;
            }
        }

        /// <summary>
        /// The two API exception types are logged as warnings and rethrown without reaching the
        /// error processor; every other exception is handled as in SafeExecution.
        /// </summary>
        private T ApiExecution<T>(Func<T> function)
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = this._cultureSelectorService.ProgramCulture;
                return function();
            }
            catch (ApiException e)
            {
                this._logger.Warn($"{nameof(ApiException)} during Printing: { e.Message } \n { e.StackTrace }");
                throw;
            }
            catch (ApiPendingException e)
            {
                this._logger.Warn($"{nameof(ApiPendingException)} during Printing: { e.Message }");
                throw;
            }
            catch (Exception ex)
            {
                this._errorProcessor.Process(this._appDomain, ex);
                throw;
            }
        }

        /// <summary>
        /// Unlocks reuse the lock events with false and an empty message, so subscribers receive
        /// both through one event.
        /// </summary>
        private void PublishUnlockGuiEvent()
        {
            this._eventAggregator.GetEvent<LockGuiEvent>().Publish(new LockGuiArgs(false, string.Empty));
        }

        private void PublishUnlockBackstageEvent()
        {
            this._eventAggregator.GetEvent<LockBackstageEvent>().Publish(new LockGuiArgs(false, string.Empty));
        }

        private void PublishUnlockDialogEvent()
        {
            this._eventAggregator.GetEvent<LockDialogEvent>().Publish(new LockGuiArgs(false, string.Empty));
        }
    }
}
