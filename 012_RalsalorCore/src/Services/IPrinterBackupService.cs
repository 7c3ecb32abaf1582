/*
 * Contract for backing up and restoring a device, with a support check and a settable progress
 * handler.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.Models;
using Ralsalor.Core.Printing;
using System;
using System.Threading.Tasks;

namespace Ralsalor.Core.Services
{
    public interface IPrinterBackupService
    {
        /// <summary>
        /// A property rather than an event, so assigning it replaces any handler already set.
        /// </summary>
        EventHandler<ProgressChangedEventArgs> ProgressChanged { get; set; }

        bool IsSupported(IDeviceViewModel device);

        Task<IPrinterBackupResponse> Backup(IDeviceViewModel device);

        Task<IPrinterBackupResponse> Restore(IDeviceViewModel device);
    }
}
