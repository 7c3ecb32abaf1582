/*
 * Turns markers into preview and view models and answers media-length and side-by-side questions
 * for a printer. Each printer-specific call goes to the first connector in the injected array
 * whose IsSupported accepts the printer id. CreateFor builds one controller per marker through the
 * controller factory and lets that connector adjust them to the printer settings. The array is
 * searched anew on every call, so when several connectors accept an id, array order decides which
 * one is used.
 */
namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core.Factories;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.Views;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;

    /// <summary>
    /// Hands the device-specific parts of previews and media estimates to the print connector of
    /// the printer.
    /// </summary>
    public class PrintManagementService : IPrintManagementService
    {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly IMarkerViewModelFactory _markerViewModelFactory;
        private readonly IPrintConnector[] _printConnectors;

        public PrintManagementService(IMarkerControllerFactory markerControllerFactory, IMarkerViewModelFactory markerViewModelFactory, IPrintConnector[] printConnectors)
        {
            _markerControllerFactory = markerControllerFactory;
            _markerViewModelFactory = markerViewModelFactory;
            _printConnectors = printConnectors;
        }

        /// <summary>
        /// The printer id comes from the marker list settings, not from the printer settings
        /// argument; the controllers keep the order of the markers.
        /// </summary>
        public IMarkerPreviewViewModel CreateFor(IList<IMarker> markers, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, IPrintDialogPrinterSettings printerSettings)
        {
            var printerId = markerListWithSettings.PrinterId;
            var controllers = markers.Select(e => _markerControllerFactory.CreateFor(e, markerTemplate, media, markerListWithSettings)).ToList();

            return GetPrintConnector(printerId).UpdateControllerByPrintSettings(printerId, controllers, printerSettings);
        }

        /// <summary>
        /// Unlike CreateFor, no connector is consulted here and the printer settings argument is
        /// not used.
        /// </summary>
        public IMarkerViewModel CreateViewModelFor(IMarker marker, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, IPrintDialogPrinterSettings printerSettings)
        {
            return _markerViewModelFactory.CreateFor(marker, markerTemplate, media, markerListWithSettings);
        }

        public decimal CalculateExpectedMediaLengthInCentimeters(int printerId, IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            return GetPrintConnector(printerId).CalculateExpectedMediaAmount(mediaDimension, markers, copies, sortingMode);
        }

        public IList<IList<IMarker>> SplitToParallelMarkers(int printerId, IList<IMarker> markers, IMediaDimension mediaDimension)
        {
            return GetPrintConnector(printerId).SplitToParallelMarkers(markers, mediaDimension);
        }

        /// <summary>
        /// Throws when no registered connector supports the printer.
        /// </summary>
        private IPrintConnector GetPrintConnector(int printerId)
        {
            // Through First, CreateFor, CalculateExpectedMediaLengthInCentimeters and
            // SplitToParallelMarkers all throw InvalidOperationException for an unsupported
            // printer id.
            return _printConnectors.First(e => e.IsSupported(printerId));
        }
    }
}
