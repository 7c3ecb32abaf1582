using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.ZebraSeriesDevices.Services.MediaCommandService;

namespace Ralsalor.Printing.ZebraSeriesDevices.Print
{
    /// <summary>
    /// Print preview and media estimates for the Zebra printer, handed to the media command service
    /// that supports the media dimension.
    /// </summary>
    public class ZebraPrintConnector : IPrintConnector
    {
        private readonly IZebraMediaCommandService[] _mediaCommandServices;

        public ZebraPrintConnector(IZebraMediaCommandService[] mediaCommandServices)
        {
            _mediaCommandServices = mediaCommandServices;
        }

        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Zebra;
        }

        /// <summary>
        /// All controllers share the media of the first one; the printer has no back side.
        /// </summary>
        public IMarkerPreviewViewModel UpdateControllerByPrintSettings(int printerId, IList<IMarkerController> controllers, IPrintDialogPrinterSettings printerSettings)
        {
            var mediaDimension = controllers.First().ViewModel.Media.MediaDimension;
            return GetMediaCommandService(mediaDimension).GenerateMarkerPreviewViewModel(controllers, false, false, false);
        }

        public decimal CalculateExpectedMediaAmount(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            return GetMediaCommandService(mediaDimension).CalculateExpectedMediaLengthInCentimeters(mediaDimension, markers, copies, sortingMode);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            return GetMediaCommandService(mediaDimension).SplitToParallelMarkers(markers, mediaDimension);
        }

        /// <summary>
        /// Throws when no service supports the media dimension.
        /// </summary>
        private IZebraMediaCommandService GetMediaCommandService(IMediaDimension mediaDimension)
        {
            return _mediaCommandServices.First(x => x.IsSupported(mediaDimension));
        }
    }
}
