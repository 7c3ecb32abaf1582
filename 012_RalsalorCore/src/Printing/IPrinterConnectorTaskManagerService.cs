/*
 * Records the task a named connector is working on, and offers a boolean Request call.
 */
using System.Threading.Tasks;

namespace Ralsalor.Core.Printing
{
    public interface IPrinterConnectorTaskManagerService
    {
        void SetWorkingTask(Task task, string connectorName);
        bool Request();
    }
}
