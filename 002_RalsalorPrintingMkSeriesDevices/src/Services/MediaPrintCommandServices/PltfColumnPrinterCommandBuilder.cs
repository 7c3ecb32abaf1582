/*
 * Builds print commands for platform media with more than one column on supported printers,
 * reporting ColumnsCount to the ladder builder base as the sector count.
 */
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Builders;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    /// <summary>
    /// Builds the markers of platform media with several columns, a marker per column.
    /// </summary>
    public class PltfColumnPrinterCommandBuilder : LadderPrinterCommandBuilderBase<IPflMediaDimension>, IPrinterCommandBuilder
    {
        public PltfColumnPrinterCommandBuilder(IMkPrintingTemplateService printingTemplateService, IPrinterNativeCommandsService printerNativeCommandsService, IMarkerListComposer[] markerListComposers)
            : base(printingTemplateService, printerNativeCommandsService, markerListComposers)
        {
        }

        public bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            // Single-column platform media fails this test and is taken by PrinterCommandBuilder
            // through IsSingleMarkerMedia, given a supported printer.
            return mediaDimension is IPflMediaDimension pflDimension && pflDimension.ColumnsCount > 1 && IsPrinterSupported(printerId);
        }

        protected override int GetSectorsCount(IPflMediaDimension dimension)
        {
            // Example: three columns give three sectors.
            return dimension.ColumnsCount;
        }
    }
}
