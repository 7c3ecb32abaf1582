/*
 * Default composer for media that no specialised composer handles. IsSupported rejects ladder, WM
 * ladder, multi-marker CM and multi-column PFL media, plus paper sheet, card, PLT, PLN, matrix
 * strip and PGL media, so single-row CM and single-column PFL media land here. It repeats the
 * markers by copies and adds no padding.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public class MarkerListToPrintComposer : IMarkerListComposer
    {
        public bool IsSupported(IMediaDimension dimension) =>
            !(dimension is ILadderMediaDimension)
            && !(dimension is IWmLadderMediaDimension)
            && !(dimension is ICmMediaDimension cmDimension && cmDimension.MarkersPerRow > 1)
            && !(dimension is IPflMediaDimension pflDimension && pflDimension.ColumnsCount > 1)
            && !(dimension is IPaperSheetMediaDimension)
            && !(dimension is ICardMediaDimension)
            && !(dimension is IPltMediaDimension)
            && !(dimension is IPlnMediaDimension)
            && !(dimension is IMatrixStripMediaDimension)
            && !(dimension is IPglMediaDimension);

        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument, IMediaDimension mediaDimension, bool firstOnly,
            int copies, SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            var markersList = new List<IMarker>();
            // Gives a preview of the first marker alone: copies is ignored, and an empty input
            // gives an empty list.
            if (firstOnly)
            {
                if (markers.Any())
                {
                    markersList.Add(markers.First());
                }

                return markersList;
            }

            // Uncollated repeats the whole list, so A,B with copies 2 gives A,B,A,B; otherwise
            // each marker repeats in place, giving A,A,B,B. Copies of zero or less give an empty
            // list.
            if (sortingMode == SortingMode.Uncollated)
            {
                for (var index = 0; index < copies; index++)
                {
                    markersList.AddRange(markers);
                }
            }
            else
            {
                foreach (var marker in markers)
                {
                    markersList.AddRange(Enumerable.Repeat(marker, copies));
                }
            }

            return markersList;
        }
    }
}
