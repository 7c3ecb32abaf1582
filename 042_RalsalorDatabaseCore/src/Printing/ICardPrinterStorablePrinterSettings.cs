/*
 * Adds card left and top offsets and a page-number flag to storable printer settings.
 */
namespace Ralsalor.Database.Core.Printing
{
    public interface ICardPrinterStorablePrinterSettings : IStorablePrinterSettings
    {
        decimal CardLeftOffset { get; set; }
        decimal CardTopOffset { get; set; }

        bool IncludePageNumber { get; set; }
    }
}
