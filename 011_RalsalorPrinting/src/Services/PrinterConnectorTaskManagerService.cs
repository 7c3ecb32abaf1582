using System.Threading.Tasks;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Services
{
    /// <summary>
    /// Each connector gets its own instance; it remembers the connector's last started exchange.
    /// </summary>
    public class PrinterConnectorTaskManagerService : IPrinterConnectorTaskManagerService
    {
        private readonly object _locker = new object();
        private Task _workingTask;

        public void SetWorkingTask(Task task, string connectorName)
        {
            lock (_locker)
            {
                _workingTask = task;
            }
        }

        /// <summary>
        /// True when no exchange was started yet or the last one has ended.
        /// </summary>
        public bool Request()
        {
            lock (_locker)
            {
                return _workingTask == null || _workingTask.IsCompleted;
            }
        }
    }
}
