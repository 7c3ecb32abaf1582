/*
 * Builds the flat, ordered list of markers for one matrix print job, so that list positions line
 * up with the field order of the chosen layout service. Copies are expanded into separate one-copy
 * markers, following the sorting mode. Empty placeholder markers are then inserted so printing
 * begins at PrintStartRow: a single block for row filling, and one block at the top of each column
 * for column filling. When only the first marker is wanted, the padding goes into one empty marker
 * that carries the count as its copies.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EpsonDevices.Models;
using Ralsalor.Printing.GridReliant.Factories;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public class MarkersMatrixToPrintComposer : IMarkerListComposer
    {
        private readonly IEmptyTemplateFactory emptyTemplateFactory;

        public MarkersMatrixToPrintComposer(IEmptyTemplateFactory emptyTemplateFactory)
        {
            this.emptyTemplateFactory = emptyTemplateFactory;
        }

        /// <summary>
        /// Placeholder that fills a skipped field. Id -1 marks it, and its template comes from the
        /// empty template factory based on the document's template.
        /// </summary>
        private IMarker CreateEmptyMarker(IMarkerTemplate template)
        {
            return new Marker
            {
                Id = -1,
                NumberOfCopies = 1,
                MarkerTemplate = emptyTemplateFactory.CreateEmptyTemplate(template)
            };
        }

        /// <summary>
        /// Accepts only matrix strip dimensions, which the casts in CreateMarkersListToPrint rely
        /// on.
        /// </summary>
        public bool IsSupported(IMediaDimension dimension) => dimension is IMatrixStripMediaDimension;

        /// <summary>
        /// Expects mediaDimension to be an IMatrixStripMediaDimension and printerSettings an
        /// IEpsonPrintDialogPrinterSettings; other types throw InvalidCastException.
        /// </summary>
        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers,
            IMarkingDocument markingDocument, IMediaDimension mediaDimension, bool firstOnly, int copies,
            SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            var printList = new List<IMarker>();
            var printableMarkers = new List<IMarker>();

            if (markers.Count < 1)
            {
                return printList;
            }

            var stripMedia = (IMatrixStripMediaDimension)mediaDimension;
            var matrixSettings = (IEpsonPrintDialogPrinterSettings)printerSettings;
            // A single empty marker instance is created and reused for every padding slot in the
            // list.
            IMarker emptyMarker = CreateEmptyMarker(markingDocument.MarkerTemplate);

            if (firstOnly)
            {
                // Fields skipped before PrintStartRow. FillRow skips whole rows: 2 sectors, 3
                // columns and start row 3 give 2 * 3 * 2 = 12. FillColumn counts only one column's
                // share: 2 * 2 = 4.
                int numberOfEmptyMarkers = matrixSettings.MatrixLayout == MatrixLayouts.FillRow
                    ? stripMedia.RowSectorsCount * stripMedia.Columns * (matrixSettings.PrintStartRow - 1)
                    : stripMedia.RowSectorsCount * (matrixSettings.PrintStartRow - 1);
                if (numberOfEmptyMarkers != 0)
                {
                    return new List<IMarker>
                    {
                        CreateOneCopyMarker(emptyMarker, numberOfEmptyMarkers),
                        markers[0]
                    };
                }

                return new List<IMarker>
                {
                    markers[0]
                };
            }

            // File sorting repeats the whole list (A, B, A, B). Any other mode repeats each marker
            // in place (A, A, B, B).
            if (sortingMode == SortingMode.File)
            {
                for (int i = 0; i < copies; i++)
                {
                    printableMarkers.AddRange(markers);
                }
            }
            else
            {
                foreach (IMarker marker in markers)
                {
                    printableMarkers.AddRange(Enumerable.Repeat(marker, copies));
                }
            }

            // Each entry becomes one fresh one-copy marker, and that same instance is repeated
            // NumberOfCopies times. A marker with NumberOfCopies 0 adds nothing.
            foreach (IMarker marker in printableMarkers)
            {
                printList.AddRange(Enumerable.Repeat(CreateOneCopyMarker(marker, 1), marker.NumberOfCopies));
            }

            if (matrixSettings.PrintStartRow == 1)
            {
                return printList;
            }

            // Row filling orders fields row by row, so the skipped rows form one block at the
            // front: Columns * RowSectorsCount per row.
            if (matrixSettings.MatrixLayout == MatrixLayouts.FillRow)
            {
                printList.InsertRange(0,
                 Enumerable.Repeat(emptyMarker, stripMedia.Columns * stripMedia.RowSectorsCount * (matrixSettings.PrintStartRow - 1)));
            }
            else
            {
                // Column filling orders fields column by column, and each column holds Rows *
                // RowSectorsCount slots. Inserting the padding at the start of each column keeps
                // the following columns aligned. With 4 rows, 2 sectors and start row 2, two
                // empties go in at positions 0, 8, 16 and so on.
                int columnLenght = stripMedia.Rows * stripMedia.RowSectorsCount;
                int insertLocation = 0;
                for (int i = 0; i < stripMedia.Columns; i++)
                {
                    // Stops once the list ends inside an earlier column, so no padding is added
                    // after the last real marker.
                    if (insertLocation >= printList.Count)
                    {
                        break;
                    }

                    printList.InsertRange(insertLocation,
                        Enumerable.Repeat(emptyMarker, stripMedia.RowSectorsCount * (matrixSettings.PrintStartRow - 1)));
                    insertLocation += columnLenght;
                }
            }

            return printList;
        }

        /// <summary>
        /// Builds a new Marker with the same identity, template, document, ordering number and
        /// position, but with the given copy count. The Data entries are added one by one to the
        /// new marker's Data collection.
        /// </summary>
        private static IMarker CreateOneCopyMarker(IMarker marker, int numberOfCopies)
        {
            var copy = new Marker
            {
                Id = marker.Id,
                NumberOfCopies = numberOfCopies,
                LengthInMillimeters = marker.LengthInMillimeters,
                MarkerTemplate = marker.MarkerTemplate,
                MarkingDocument = marker.MarkingDocument,
                OrderingNumber = marker.OrderingNumber,
                Position = marker.Position
            };
            foreach (IMarkerData data in marker.Data)
            {
                copy.Data.Add(data);
            }

            return copy;
        }
    }
}
