/*
 * Builds the sequence of markers to print for a supported media dimension, applying first only,
 * copy count, sorting mode and printer settings to the given markers.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public interface IMarkerListComposer
    {
        bool IsSupported(IMediaDimension dimension);
        IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument, IMediaDimension mediaDimension, bool firstOnly, int copies, SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings);
    }
}
