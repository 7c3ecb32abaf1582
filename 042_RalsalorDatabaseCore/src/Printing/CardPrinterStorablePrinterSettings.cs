/*
 * Holds card printer settings: card left and top offsets and whether to print page numbers.
 */
namespace Ralsalor.Database.Core.Printing
{
    public class CardPrinterStorablePrinterSettings : ICardPrinterStorablePrinterSettings
    {
        public decimal CardLeftOffset { get; set; }
        public decimal CardTopOffset { get; set; }

        public bool IncludePageNumber { get; set; }
    }
}
