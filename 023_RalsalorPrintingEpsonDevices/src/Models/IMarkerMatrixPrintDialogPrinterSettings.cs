/*
 * Joins spooler and print dialog printer settings, and adds Init, which takes a device id, a media
 * dimension and a maximum row.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.EpsonDevices.Models
{
    public interface IMarkerMatrixPrintDialogPrinterSettings: ISpoolerPrinterSettings, IPrintDialogPrinterSettings
    {
        void Init(int deviceId, IMediaDimension mediaDimension, int maxRow);
    }
}
