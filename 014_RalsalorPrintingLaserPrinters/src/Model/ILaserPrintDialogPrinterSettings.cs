using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.LaserPrinters.Model
{
    /// <summary>
    /// Printer settings to present on print dialog with laser printer hardware specific properties.
    /// </summary>
    public interface ILaserPrintDialogPrinterSettings : ILaserPrinterStorablePrinterSettings, IMarkerSheetPrintDialogPrinterSettings
    {
        /// <summary>
        /// Row at which printing starts on the sheet, so partly used label sheets can be reused
        /// from a later position.
        /// </summary>
        int PrintStartRow { get; set; }
        int PrintStartColumn { get; set; }
        /// <summary>
        /// Text for the header label; it is shown only while IsHeaderLabelVisible is set.
        /// </summary>
        string HeaderLabelContent { get; set; }
        bool IsHeaderLabelVisible { get; set; }
    }
}
