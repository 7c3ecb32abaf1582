/*
 * Declares a contract for starting work as tasks: callers pass delegates, plus a message string
 * for the locked-UI variants, and get back a Task.
 */
using System;
using System.Threading.Tasks;

namespace Ralsalor.Business.Wrappers {
    public interface ITaskFactoryWrapper {
        Task CreateTaskWithContinuation<T>(Func<T> function, Action<Task<T>> continuation);
        Task CreateTask(Action action);
        Task StartNewTaskWithLockedUI(Action action, string lockUIMessage);
        Task StartNewTaskWithLockedGuiAndContinueInGuiThread(Action action, Action uiAction, string lockUIMessage);
    }
}
