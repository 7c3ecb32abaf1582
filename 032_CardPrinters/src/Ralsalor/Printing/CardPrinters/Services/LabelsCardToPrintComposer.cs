using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Arranges markers for the cards: repeats them for the copies, then pads the front with empty
    /// markers so printing begins at the chosen row and column of the first card.
    /// </summary>
    public class LabelsCardToPrintComposer : IMarkerListComposer
    {
        private const int VoidMarkerId = -1;

        private readonly IEmptyTemplateFactory _emptyTemplateFactory;

        public LabelsCardToPrintComposer(IEmptyTemplateFactory emptyTemplateFactory)
        {
            _emptyTemplateFactory = emptyTemplateFactory;
        }

        public bool IsSupported(IMediaDimension dimension) => dimension is ICardMediaDimension;

        /// <summary>
        /// Assumes card media and marker sheet settings; other types fail the casts. Each entry is
        /// printed NumberOfCopies times by the document service, so the padding is one empty marker
        /// with a copy per skipped slot.
        /// </summary>
        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> markers, IMarkingDocument markingDocument, IMediaDimension mediaDimension,
            bool firstOnly, int copies, SortingMode sortingMode, IPrintDialogPrinterSettings printerSettings)
        {
            var result = new List<IMarker>();
            if (markers.Count < 1)
            {
                return result;
            }

            var card = (ICardMediaDimension)mediaDimension;
            var cardSettings = (IMarkerSheetPrintDialogPrinterSettings)printerSettings;

            if (firstOnly)
            {
                result.Add(markers[0]);
            }
            // Without sorting the whole set repeats: A B A B. With sorting each marker is repeated
            // in place: A A B B.
            else if (sortingMode == SortingMode.Uncollated)
            {
                for (var index = 0; index < copies; index++)
                {
                    result.AddRange(markers);
                }
            }
            else
            {
                foreach (var marker in markers)
                {
                    result.AddRange(Enumerable.Repeat(marker, copies));
                }
            }

            var startPosition = GetStartPosition(card, cardSettings);
            if (startPosition > 0)
            {
                result.Insert(0, new Marker
                {
                    Id = VoidMarkerId,
                    NumberOfCopies = startPosition,
                    MarkerTemplate = _emptyTemplateFactory.CreateEmptyTemplate(markingDocument.MarkerTemplate)
                });
            }

            return result;
        }

        /// <summary>
        /// Slots before the start position, in the card's fill order. Row placement on a 4-column
        /// card starting at row 2, column 3: 4*1+2 = 6 empty slots.
        /// </summary>
        private static int GetStartPosition(ICardMediaDimension card, IMarkerSheetPrintDialogPrinterSettings settings)
        {
            return card.IsColumnPlacement
                ? card.Rows * (settings.PrintStartColumn - 1) + settings.PrintStartRow - 1
                : card.Columns * (settings.PrintStartRow - 1) + settings.PrintStartColumn - 1;
        }
    }
}
