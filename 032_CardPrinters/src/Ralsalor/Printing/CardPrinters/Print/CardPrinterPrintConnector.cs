using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Spooling.Print;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.CardPrinters.Print
{
    public class CardPrinterPrintConnector : SpoolingPrinterPrintConnector, IPrintConnector
    {
        protected override string PreviewTemplateName
        {
            get { return "IntegratedMarkerCard"; }
        }

        public bool IsSupported(int printerId)
        {
            return printerId == PrintersCodes.Card;
        }

        /// <summary>
        /// Number of cards: all printed markers divided by the markers per card, rounded up, so 10
        /// markers on a 2 x 3 card give 2 cards.
        /// </summary>
        public decimal CalculateExpectedMediaAmount(IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode)
        {
            var card = (ICardMediaDimension)mediaDimension;
            return Math.Ceiling((decimal)(markers.Sum(m => m.NumberOfCopies) * copies) / (card.Rows * card.Columns));
        }
    }
}
