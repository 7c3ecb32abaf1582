/*
 * Repeats the paper-sheet grid members without extending that interface, so it cannot be used as
 * one, and adds integer vertical and horizontal spacers.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPglMediaDimension : IMediaDimension
    {
        int Rows { get; set; }
        int Columns { get; set; }
        int SheetTopMargin { get; set; }
        int SheetLeftMargin { get; set; }
        int SheetWidth { get; set; }
        int SheetHeight { get; set; }
        bool IsFitNeeded { get; }
        bool IsVerticalPlacement { get; set; }
        int VerticalSpacer { get; set; }
        int HorizontalSpacer { get; set; }
    }
}
