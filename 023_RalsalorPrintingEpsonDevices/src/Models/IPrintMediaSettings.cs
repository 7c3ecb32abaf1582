/*
 * Extends media settings with a read-only margin and the print dialog printer settings.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.EpsonDevices.Models
{
    public interface IPrintMediaSettings : IMediaSettings
    {
        Margin Margin { get; }

        IPrintDialogPrinterSettings PrinterSettings { get; }
    }
}
