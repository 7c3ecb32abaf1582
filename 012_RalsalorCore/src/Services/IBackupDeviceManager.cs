/*
 * Contract for a disposable device manager that reads and writes printer memory in numbered pages
 * through a printer connector.
 */
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using System;
using System.Threading.Tasks;

namespace Ralsalor.Core.Services
{
    public interface IBackupDeviceManager : IDeviceManager, IDisposable
    {
        int PagesCount { get; }

        /// <summary>
        /// Reports only success or failure as a bool, unlike the page calls, which return a device
        /// response.
        /// </summary>
        Task<bool> PrepareMemory(IPrinterConnector printerConnector, bool defragment);
        Task<IDeviceResponse> BackupPage(IPrinterConnector printerConnector, int pageNumber);
        Task<IDeviceResponse> RestorePage(IPrinterConnector printerConnector, int pageNumber, byte[] pageData);
    }
}
