/*
 * Adds three members to the Epson print dialog settings: a print start row, a matrix layout choice
 * and a read-only flag for whether the layout may be changed.
 */
using Ralsalor.Database.Core.Printing;

namespace Ralsalor.Printing.EpsonDevices.Models
{
    public partial interface IEpsonPrintDialogPrinterSettings : IMarkerMatrixPrintDialogPrinterSettings, IEpsonStorablePrinterSettings
    {
        int PrintStartRow { get; set; }

        MatrixLayouts MatrixLayout { get; set; }

        bool CanChangeLayout { get; }
    }
}
