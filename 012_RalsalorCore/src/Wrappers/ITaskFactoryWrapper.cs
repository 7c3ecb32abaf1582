using System;
using System.Threading.Tasks;

namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Starts background work, optionally with the GUI, backstage or dialog locked while it runs
    /// and a continuation on the calling thread.
    /// </summary>
    public interface ITaskFactoryWrapper
    {
        Task StartNewTaskWithLockedGuiAndContinueInGuiThread(Action action, Action uiAction, string lockUiMessage);

        Task AwaitTaskWithLockedGuiAndContinueInGuiThread(Func<Task> action, Action uiAction, string lockUiMessage);

        Task StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(Action action, string lockUiMessage);

        Task StartNewTaskWithLockedDialogAndContinueInDialogThread(Action action, Action uiAction, string lockDialogMessage);

        Task StartNewTaskWithLockedUi(Action action, string lockUiMessage);

        Task CreateTaskWithContinuation<T>(Func<T> function, Action<Task<T>> continuation);

        Task CreateTask(Action action);

        Task<T> CreateTaskWithReturnValue<T>(Func<T> function);

        Task<T> StartNewTaskStaApartment<T>(Func<T> function);

        Task<TResult> CreateTaskContinuation<TResult, TArg>(Task<TArg> task, Func<Task<TArg>, TResult> continuation);

        Task CreateTaskContinuation<T>(Task<T> task, Action<Task<T>> continuation);

        Task<TResult> FromResult<TResult>(TResult value);

        Task CreateFireAndForget(Action action, Action onDoneAction);
    }
}
