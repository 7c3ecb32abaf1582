/*
 * Turns a marking document into print-ready markers and sends them to the spooler. PrintDocument
 * loads the document's media and completes laser dialog settings when present. It then selects
 * markers by the print ranges and hands them to the first composer that supports the media
 * dimension. Finally it queues the spooling on an STA-apartment task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.LaserPrinters.Model;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class PrintingService : IPrintingService
    {
        private readonly IPrintSpoolerDocumentService _printSpoolerDocumentService;
        private readonly IMediaRepository _mediaRepository;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IMarkerListComposer[] _markerListComposers;

        public PrintingService(IPrintSpoolerDocumentService printSpoolerDocumentService,
            IMediaRepository mediaRepository,
            ITaskFactoryWrapper taskFactoryWrapper,
            IMarkerListComposer[] markerListComposers)
        {
            _printSpoolerDocumentService = printSpoolerDocumentService;
            _mediaRepository = mediaRepository;
            _taskFactoryWrapper = taskFactoryWrapper;
            _markerListComposers = markerListComposers;
        }

        public bool PrintDocument(IMarkingDocument markingDocument, LaserPrintSettings laserPrintSettings)
        {
            var media = _mediaRepository.GetById(markingDocument.MediaId);
            var dialogSettings = laserPrintSettings.PrintSettings.PrinterSettings as ILaserPrintDialogPrinterSettings;
            if (dialogSettings != null)
            {
                dialogSettings.Finish(markingDocument.DeviceId, media.MediaDimension.Id);
            }
            var printSettings = laserPrintSettings.PrintSettings;
            var markerList = GetMarkersListFromDocument(markingDocument, printSettings);
            // Composers are tried in array order and the first match wins; if none matches,
            // NotSupportedException is thrown before anything is spooled.
            var markerListComposer = _markerListComposers.FirstOrDefault(x => x.IsSupported(media.MediaDimension));
            if (markerListComposer == null) throw new NotSupportedException();
            // ToList runs the composer now, on the calling thread, so the STA task only receives a
            // finished list; dialogSettings may be null here.
            var markers = markerListComposer.CreateMarkersListToPrint(markerList, markingDocument, media.MediaDimension,printSettings.FirstOnly, printSettings.Copies, printSettings.SortingMode, dialogSettings).ToList();
            // The job name is the document name followed by the media code in parentheses.
            _taskFactoryWrapper.StartNewTaskStaApartment(() => _printSpoolerDocumentService.CreateAndSendDocument(markers, media, laserPrintSettings, markingDocument.Name + " (" + media.Code + ")"));
            return true;
        }

        /// <summary>
        /// Joins the slices chosen by each range in order, then may reverse the whole list. With 10
        /// markers and ranges (0, 3) and (8, 5), Skip and Take give indices 0, 1, 2, 8, 9, and
        /// reversal turns that into 9, 8, 2, 1, 0. Overlapping ranges repeat markers, and a range
        /// starting past the end adds nothing.
        /// </summary>
        private static IList<IMarker> GetMarkersListFromDocument(IMarkingDocument markingDocument, IPrintSettings printSettings)
        {
            var markerList = new List<IMarker>();
            foreach (var range in printSettings.Range)
            {
                markerList.AddRange(markingDocument.Markers.Skip(range.StartIndex).Take(range.Length));    
            }
            if (printSettings.ReverseOrder)
            {
                markerList.Reverse();
            }
            return markerList;
        }
    }
}
