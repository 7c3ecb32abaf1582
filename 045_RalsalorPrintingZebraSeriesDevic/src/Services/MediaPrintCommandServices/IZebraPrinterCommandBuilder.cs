/*
 * Adds header and end-of-document steps to the shared printer command builder, each returning
 * bytes built from settings or from media dimension and marker count.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services.MediaPrintCommandServices
{
    public interface IZebraPrinterCommandBuilder : IPrinterCommandBuilder
    {
        byte[] AddHeader(IZebraPrintDialogPrinterSettings settings, IMediaDimension mediaDimension);

        byte[] EndDocument(IMediaDimension mediaDimension, int markersCount);
    }
}
