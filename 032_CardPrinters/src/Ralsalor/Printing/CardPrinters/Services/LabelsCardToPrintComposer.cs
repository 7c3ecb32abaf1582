using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.CardPrinters.Services
{
    /// <summary>
    /// Arranges markers for the cards, starting at the chosen row and column of the first card.
    /// </summary>
    public class LabelsCardToPrintComposer : LabelsToPrintComposerBase
    {
        public LabelsCardToPrintComposer(IEmptyTemplateFactory emptyTemplateFactory)
            : base(emptyTemplateFactory)
        {
        }

        public override bool IsSupported(IMediaDimension dimension) => dimension is ICardMediaDimension;

        /// <summary>
        /// Slots before the start position, in the card's fill order. Row placement on a 4-column
        /// card starting at row 2, column 3: 4*1+2 = 6 empty slots.
        /// </summary>
        protected override int GetStartPosition(IMediaDimension mediaDimension, IPrintDialogPrinterSettings printerSettings)
        {
            var card = (ICardMediaDimension)mediaDimension;
            var settings = (IMarkerSheetPrintDialogPrinterSettings)printerSettings;
            return card.IsColumnPlacement
                ? card.Rows * (settings.PrintStartColumn - 1) + settings.PrintStartRow - 1
                : card.Columns * (settings.PrintStartRow - 1) + settings.PrintStartColumn - 1;
        }
    }
}
