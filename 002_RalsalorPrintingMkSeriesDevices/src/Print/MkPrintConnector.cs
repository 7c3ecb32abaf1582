using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Print
{
    /// <summary>
    /// Print preview and media estimates of the MK printers, handed to the media command service
    /// that takes the media; the double-head printer shows the back side as the print settings
    /// turn it.
    /// </summary>
    public class MkPrintConnector : IPrintConnector
    {
        private readonly IMediaCommandService[] _mediaCommandServices;

        public MkPrintConnector(IMediaCommandService[] mediaCommandServices)
        {
            _mediaCommandServices = mediaCommandServices;
        }

        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Mk10 || printerId == PrintersCodes.Mk10Dh;
        }

        /// <summary>
        /// All controllers share the media of the first one.
        /// </summary>
        public IMarkerPreviewViewModel UpdateControllerByPrintSettings(int printerId, IList<IMarkerController> controllers, IPrintDialogPrinterSettings printerSettings)
        {
            var mediaDimension = controllers.First().ViewModel.Media.MediaDimension;
            var doubleSided = printerId == PrintersCodes.Mk10Dh;
            var rotateBackSide = (printerSettings as IMkPrintDialogPrinterSettings)?.RotateBackSide ?? false;
            return GetMediaCommandService(mediaDimension).GenerateMarkerPreviewViewModel(controllers, doubleSided, rotateBackSide, doubleSided);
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
        /// Throws when no service takes the media.
        /// </summary>
        private IMediaCommandService GetMediaCommandService(IMediaDimension mediaDimension)
        {
            return _mediaCommandServices.First(x => x.IsSupported(mediaDimension));
        }
    }
}
