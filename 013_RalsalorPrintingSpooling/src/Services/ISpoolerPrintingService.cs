/*
 * Contract for printing a document task, opening a printer's properties and finding devices
 * asynchronously.
 */
namespace Ralsalor.Printing.Spooling.Services
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Core.Printing;
    using Printing.Servers;

    public interface ISpoolerPrintingService
    {
        bool PrintDocument(IPrintDocumentTask task);
        /// <summary>
        /// devMode is passed by ref, so the implementation can replace the caller's array.
        /// </summary>
        void OpenPrinterProperties(string printerName, ref byte[] devMode);
        Task<IList<IDeviceViewModel>> FindDevices();
    }
}
