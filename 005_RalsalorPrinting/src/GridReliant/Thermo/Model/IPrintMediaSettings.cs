/*
 * Extends the shared media settings contract with a print margin and the print-dialog printer
 * settings for thermo media.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Model
{
    public interface IPrintMediaSettings : Ralsalor.Common.Models.IMediaSettings
    {
        Margin Margin { get; }
        IPrintDialogPrinterSettings PrinterSettings { get; }
    }
}
