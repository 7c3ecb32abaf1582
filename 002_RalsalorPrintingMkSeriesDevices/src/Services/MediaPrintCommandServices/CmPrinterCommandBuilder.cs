/*
 * Builds print commands for CM media by supplying the ladder builder base with a sector count of
 * one sector per marker in a row.
 */
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Builders;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    /// <summary>
    /// Builds the markers of CM media, a row of markers per label.
    /// </summary>
    public class CmPrinterCommandBuilder : LadderPrinterCommandBuilderBase<ICmMediaDimension>, IPrinterCommandBuilder
    {
        public CmPrinterCommandBuilder(IMkPrintingTemplateService printingTemplateService, IPrinterNativeCommandsService printerNativeCommandsService, IMarkerListComposer[] markerListComposers)
            : base(printingTemplateService, printerNativeCommandsService, markerListComposers)
        {
        }

        public bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            // Both conditions are required: CM media, and a printer that the base's
            // IsPrinterSupported accepts.
            return mediaDimension is ICmMediaDimension && IsPrinterSupported(printerId);
        }

        protected override int GetSectorsCount(ICmMediaDimension dimension)
        {
            // Example: MarkersPerRow of 4 gives four sectors.
            return dimension.MarkersPerRow;
        }
    }
}
