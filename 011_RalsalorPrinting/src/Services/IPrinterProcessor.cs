/*
 * Device-specific print handler: IsSupported tells whether it handles a device view model, and
 * ProcessPrint takes a batch of tasks with a done timeout and returns a bool.
 */
namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using Ralsalor.Core.Printing;
    using Ralsalor.Printing.Servers;

    public interface IPrinterProcessor
    {
        bool IsSupported(IDeviceViewModel deviceViewModel);

        bool ProcessPrint(IDeviceViewModel deviceViewModel, IList<IPrintDocumentTask> tasks, int doneTimeout);

        void InitPrint(IPrintDocumentTask task);
    }
}
