/*
 * Print media settings that also carry the print dialog's printer settings.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.EngravingDevices.Model
{
    public interface IPrintMediaSettings : IMediaSettings
    {
        IPrintDialogPrinterSettings PrinterSettings { get; }
    }
}
