/*
 * Pairs a media print command service and a printer command builder for ladder media, each
 * narrowing its generic ladder base class to ILadderMediaDimension, answering IsSupported with a
 * type test and giving the base the dimension's MarkerBlockSectorsCount as the sector count.
 */
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Commands.MediaPrintCommands;
using Ralsalor.Printing.MkSeriesDevices.Builders;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Core.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    public class LadderMediaPrintCommandService : LadderMediaPrintCommandServiceBase<ILadderMediaDimension>, IMediaPrintCommandService
    {
        public LadderMediaPrintCommandService(IPrinterNativeCommandsService printerNativeCommandsService) : base(printerNativeCommandsService)
        {
        }

        /// <summary>
        /// Returns false for null, since an is-test never matches null; any object implementing
        /// ILadderMediaDimension matches, whatever other interfaces it also implements.
        /// </summary>
        public bool IsSupported(IMediaDimension mediaDimension)
        {
            return mediaDimension is ILadderMediaDimension;
        }

        protected override int GetSectorsCount(ILadderMediaDimension dimension)
        {
            return dimension.MarkerBlockSectorsCount;
        }
    }

    public class LadderPrinterCommandBuilder : LadderPrinterCommandBuilderBase<ILadderMediaDimension>, IPrinterCommandBuilder
    {
        public LadderPrinterCommandBuilder(IMkPrintingTemplateService printingTemplateService, IPrinterNativeCommandsService printerNativeCommandsService, IMarkerListComposer[] markerListComposers) : base(printingTemplateService, printerNativeCommandsService, markerListComposers)
        {
        }

        public bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            // The && short-circuits, so the inherited IsPrinterSupported check runs only after the
            // dimension passes the ladder type test; a null dimension gives false.
            return mediaDimension is ILadderMediaDimension && IsPrinterSupported(printerId);
        }

        protected override int GetSectorsCount(ILadderMediaDimension dimension)
        {
            return dimension.MarkerBlockSectorsCount;
        }
    }
}
