/*
 * Composer for PLN media. It lists the markers by copies and sorting mode, then appends one blank
 * marker so that the NumberOfCopies total fills the last row of Columns.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public class PlnMarkersListToPrintComposer : IMarkerListComposer
    {
        private const int VoidMarkerId = -1;

        public bool IsSupported(IMediaDimension dimension) => dimension is IPlnMediaDimension;

        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument,
            IMediaDimension mediaDimension, bool firstOnly, int copies, SortingMode sortingMode,
            IPrintDialogPrinterSettings printerSettings)
        {
            var outputList = new List<IMarker>();
            // First-only returns just the first marker, without padding.
            if (firstOnly)
            {
                if (markers.Any())
                {
                    outputList.Add(markers.First());
                }

                return outputList;
            }

            // The cast throws unless the dimension is a PLN dimension, which is exactly what
            // IsSupported accepts.
            var plnMediaDimension = (IPlnMediaDimension) mediaDimension;
            if (sortingMode == SortingMode.Collated)
            {
                foreach (var marker in markers)
                {
                    outputList.AddRange(Enumerable.Repeat(marker, copies));
                }
            }
            else
            {
                for (var index = 0; index < copies; index++)
                {
                    outputList.AddRange(markers);
                }
            }

            // Padding is added once, at the end. With Columns 3 and markers of 2 and 2 copies
            // printed once, the sum is 4 and the remainder 1, so a blank of 2 follows; Columns of
            // 0 throws DivideByZeroException.
            var missingFormatsCount = outputList.Sum(x => x.NumberOfCopies) % plnMediaDimension.Columns;
            if (missingFormatsCount > 0)
            {
                outputList.Add(new Marker
                {
                    NumberOfCopies = plnMediaDimension.Columns - missingFormatsCount,
                    Id = VoidMarkerId
                });
            }

            return outputList;
        }
    }
}
