/*
 * Backs up and restores a device asynchronously. Progress is reported through an event handler
 * held in a settable property, and each call returns a response with success, error and file
 * versions.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using System;
using System.Threading.Tasks;

namespace Ralsalor.Core.Services
{
    public interface IRalsalorBackupService
    {
        EventHandler<ProgressChangedEventArgs> ProgressChanged { get; set; }
        Task<IPrinterBackupResponse> BackupAsync(IDeviceViewModel device);
        Task<IPrinterBackupResponse> RestoreAsync(IDeviceViewModel device);
    }
}
