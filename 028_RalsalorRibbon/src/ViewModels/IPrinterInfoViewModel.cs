/*
 * Printer entry with a settable name and enabled flag, read-only disable and network-connection
 * flags, and GetInfo, which returns an IPrinterInfo.
 */
using Ralsalor.Database.Core.Printing;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IPrinterInfoViewModel
    {
        string Name { get; set; }
        bool IsEnabled { get; set; }
        bool CanDisable { get; }
        bool IsNetworkConnection { get; }

        IPrinterInfo GetInfo();
    }
}
