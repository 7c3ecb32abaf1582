/*
 * A sheet split into rows and columns, with the sheet's margins and size, a vertical-placement
 * flag and a read-only fit flag.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPaperSheetMediaDimension : IMediaDimension
    {
        int Rows { get; set; }
        int Columns { get; set; }
        int SheetTopMargin { get; set; }
        int SheetLeftMargin { get; set; }
        int SheetWidth { get; set; }
        int SheetHeight { get; set; }
        bool IsFitNeeded { get; }
        bool IsVerticalPlacement { get; set; }
    }
}
