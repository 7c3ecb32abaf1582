using Ralsalor.Database.Core.Printing;
using Ralsalor.Rendering.PdfSharpCore;

namespace Ralsalor.Printing.EpsonDevices.Models
{
    /// <summary>
    /// Combines the matrix print dialog settings with settings that can be stored for this printer.
    /// </summary>
    public partial interface IEpsonPrintDialogPrinterSettings : IMarkerMatrixPrintDialogPrinterSettings, IEpsonStorablePrinterSettings
    {
    }
}
