using Ralsalor.Core.Printing;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.Spooling.Models;

/// <summary>
/// Print dialog settings for sheets of markers (laser and card printers): printing can start at a
/// later row and column of a partly used sheet.
/// </summary>
public interface IMarkerSheetPrintDialogPrinterSettings : ISpoolerPrinterSettings, IStorablePrinterSettings, IPrintDialogPrinterSettings
{
    /// <summary>
    /// Starts a dialog session for the device and media dimension; maxRow and maxColumn bound the
    /// start position.
    /// </summary>
    void Init(int deviceId, IMediaDimension mediaDimension, int maxRow, int maxColumn);

    /// <summary>
    /// 1-based row of the first marker on the sheet.
    /// </summary>
    int PrintStartRow { get; set; }

    /// <summary>
    /// 1-based column of the first marker on the sheet.
    /// </summary>
    int PrintStartColumn { get; set; }
}
