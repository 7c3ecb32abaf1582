/*
 * Serves printers that pass the T-series id check: one controller is wrapped in a preview model,
 * media use is summed from marker lengths, and each marker gets its own group so none print side
 * by side.
 */
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.TSeriesDevices.Print
{
    public class RalsalorPrintConnector : IPrintConnector
    {
        public bool IsSupported(int printerId)
        {
            return PrintersCodes.IsTSeriesPrinter(printerId);
        }

        public IMarkerPreviewViewModel UpdateControllerByPrintSettings(int printerId, IList<IMarkerController> controllers, IPrintDialogPrinterSettings printerSettings)
        {
            // Zero or several controllers throw NotSupportedException, so Single below cannot
            // fail.
            if (controllers.Count != 1)
            {
                throw new NotSupportedException();
            }

            return new MarkerPreviewViewModel(controllers.Single(), "");
        }

        public decimal CalculateExpectedMediaAmount(Domain.Entities.AppSettings.IMediaDimension mediaDimension, IList<Domain.Entities.IMarker> markers, int copies, SortingMode sortingMode)
        {
            // Example: markers of 50 mm with 2 copies and 30 mm with 1 copy, printed 3 times, give
            // (100 + 30) × 3 / 10 = 39.
            return markers.Sum(x => x.LengthInMillimeters * x.NumberOfCopies) * copies / 10m;
        }

        public IList<IList<Domain.Entities.IMarker>> SplitToParallelMarkers(IList<Domain.Entities.IMarker> markers,
            Domain.Entities.AppSettings.IMediaDimension mediaDimension)
        {
            return markers.Select(x => (IList<Domain.Entities.IMarker>)new List<Domain.Entities.IMarker> { x }).ToList();
        }
    }
}
