/*
 * Builds the print sequence for single markers on media that is neither ladder, CM media with
 * several markers per row, nor paper sheet. Each marker is expanded by the requested copy count in
 * collated or uncollated order.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class MarkerListToPrintComposer : IMarkerListComposer
    {
        //SingleNormalMarker
        public bool IsSupported(IMediaDimension dimension)
        {
            // && binds tighter than ||, so CM media is excluded only when it holds more than one
            // marker per row.
            return !(dimension is ILadderMediaDimension || dimension is ICmMediaDimension cmMediaDimension && cmMediaDimension.MarkersPerRow > 1 || dimension is IPaperSheetMediaDimension);
        }

        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument,
            IMediaDimension mediaDimension, bool firstOnly, int copies, SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            var updated = new List<IMarker>();
            // Preview of the first marker only: copies and sorting are ignored, and an empty input
            // gives an empty list.
            if (firstOnly)
            {
                if (markers.Any())
                {
                    updated.Add(markers.First());
                }
                return updated;
            }

            // Collated repeats the whole list, so [A,B] with 2 copies gives A,B,A,B; otherwise
            // each marker repeats in place, giving A,A,B,B.
            if (sortingMode == SortingMode.Collated)
            {
                for (var i = 0; i < copies; i++)
                {
                    updated.AddRange(markers);
                }
            }
            else
            {
                foreach (var marker in markers)
                {
                    updated.AddRange(Enumerable.Repeat(marker, copies));
                }
            }
            return updated;
        }
    }
}
