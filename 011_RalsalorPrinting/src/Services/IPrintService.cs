/*
 * Printing entry points: discovering printers, resolving device settings for a document, finding
 * the copies limit, and preparing and then running a print task.
 */
namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Ralsalor.Core.Printing;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Printing.Servers;
    using Ralsalor.Printing.ViewModel;

    public interface IPrintService
    {
        /// <summary>
        /// Returns a list of tasks, each producing a devices model, so the results can arrive
        /// separately.
        /// </summary>
        List<Task<DevicesModel>> FindPrinters();

        IPrintDialogPrinterSettings GetDeviceSettings(IMarkingDocument document, bool print, decimal autoSize, IDeviceViewModel device);

        int GetMaxCopiesLimit(IMarkingDocument document);

        void InitPrint(IPrintDocumentTask task);

        void ProcessPrint(IPrintDocumentTask task);
    }
}
