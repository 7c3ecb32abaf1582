/*
 * Turns a marker list into one entry per PGL grid cell in fill order: job copies follow the
 * sorting mode, each marker's copy count becomes that many single-copy entries, and placeholder
 * markers from an empty template take the cells before the chosen start row and column.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.GridReliant.Factories;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class PglMarkersListToPrintComposer : IMarkerListComposer
    {
        private readonly IEmptyTemplateFactory _emptyTemplateFactory;

        public PglMarkersListToPrintComposer(IEmptyTemplateFactory emptyTemplateFactory)
        {
            _emptyTemplateFactory = emptyTemplateFactory;
        }

        /// <summary>
        /// The placeholder has Id -1 and one copy, and its template comes from the empty template
        /// factory based on the document's template.
        /// </summary>
        private IMarker CreateEmptyMarker(IMarkerTemplate markerTemplate)
        {
            return new Marker
            {
                Id = -1,
                NumberOfCopies = 1,
                MarkerTemplate = _emptyTemplateFactory.CreateEmptyTemplate(markerTemplate),
            };
        }

        public bool IsSupported(IMediaDimension dimension) => dimension is IPglMediaDimension;

        public IEnumerable<IMarker> CreateMarkersListToPrint(
            IList<IMarker> markers,
            IMarkingDocument markingDocument,
            IMediaDimension mediaDimension,
            bool firstOnly,
            int copies,
            SortingMode sortingMode,
            IPrintDialogPrinterSettings printerSettings)
        {
            var result = new List<IMarker>();
            var markersToCopies = new List<IMarker>();
            // An empty input returns before the casts below, which throw InvalidCastException for
            // media or settings of other types.
            if (markers.Count < 1) return result;
            var falconMediaDimension = (IPglMediaDimension)mediaDimension;
            var falconPrinterSettings = (IFalconPrintDialogPrinterSettings)printerSettings;
            var emptyMarker = CreateEmptyMarker(markingDocument.MarkerTemplate);
            var startPosition = GetStartPosition(falconMediaDimension, falconPrinterSettings);
            if (firstOnly)
            {
                // Only the first marker is returned, unexpanded, behind a single placeholder whose
                // copy count equals the number of skipped cells.
                return startPosition != 0 ?
                    new List<IMarker> { CreateEmptyMarkerWithCopies(emptyMarker, startPosition), markers[0] } :
                    new List<IMarker> { markers[0] };
            }
            // InOrder repeats the whole list per job copy (A, B, A, B); any other mode repeats
            // each marker in place (A, A, B, B).
            if (sortingMode == SortingMode.InOrder)
            {
                for (var i = 0; i < copies; i++)
                {
                    markersToCopies.AddRange(markers);
                }
            }
            else
            {
                foreach (var marker in markers)
                {
                    markersToCopies.AddRange(Enumerable.Repeat(marker, copies));
                }
            }

            foreach (var marker in markersToCopies)
            {
                // A marker with 3 copies becomes one single-copy entry repeated 3 times, so each
                // item stands for one cell.
                result.AddRange(Enumerable.Repeat(CreateEmptyMarkerWithCopies(marker, 1), marker.NumberOfCopies));
            }

            // Starting at row 1, column 1 skips no cells, so no placeholders are needed.
            if (falconPrinterSettings.PrintStartRow == 1 && falconPrinterSettings.PrintStartColumn == 1)
            {
                return result;
            }

            //  Add first empty markers
            result.InsertRange(0, Enumerable.Repeat(emptyMarker, startPosition));
            return result;
        }

        private static int GetStartPosition(IPglMediaDimension mediaDimension,
                                            IFalconPrintDialogPrinterSettings printerSettings)
        {
            // Cells skipped before the start: FillRow with 4 columns, row 2, column 3 gives 4 * 1
            // + 2 = 6; otherwise 5 rows, column 2, row 3 gives 5 * 1 + 2 = 7.
            return (printerSettings.MatrixLayout == MatrixLayouts.FillRow) ?
                mediaDimension.Columns * (printerSettings.PrintStartRow - 1) + printerSettings.PrintStartColumn - 1 :
                mediaDimension.Rows * (printerSettings.PrintStartColumn - 1) + printerSettings.PrintStartRow - 1;
        }

        /// <summary>
        /// Copies the marker's fields and data entries into a new Marker with the given copy count.
        /// </summary>
        private static IMarker CreateEmptyMarkerWithCopies(IMarker marker, int numberOfCopies)
        {
            var markerWithCopies = new Marker
            {
                Id = marker.Id,
                NumberOfCopies = numberOfCopies,
                LengthInMillimeters = marker.LengthInMillimeters,
                MarkerTemplate = marker.MarkerTemplate,
                MarkingDocument = marker.MarkingDocument,
                OrderingNumber = marker.OrderingNumber,
                Position = marker.Position
            };

            foreach (var markerData in marker.Data)
            {
                markerWithCopies.Data.Add(markerData);
            }

            return markerWithCopies;
        }
    }
}
