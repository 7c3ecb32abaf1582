/*
 * Printer-specific print logic, chosen through IsSupported for a printer id. It applies print
 * dialog settings to the marker controllers and returns a preview. It also estimates the media
 * needed for the markers from copies and sorting mode, and splits the markers into groups that
 * print in parallel for a media dimension.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Core.Printing
{
    public interface IPrintConnector
    {
        bool IsSupported(int printerId);
        IMarkerPreviewViewModel UpdateControllerByPrintSettings(int printerId, IList<IMarkerController> controllers, IPrintDialogPrinterSettings printerSettings);
        decimal CalculateExpectedMediaAmount(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode);
        IList<IList<IMarker>> SplitToParallelMarkers(IList<IMarker> markers, IMediaDimension mediaDimension);
    }
}
