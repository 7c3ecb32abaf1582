/*
 * Describes a grid of cards on the media: row and column counts, the card's margins and size, and
 * a column-placement flag.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ICardMediaDimension : IMediaDimension
    {
        int Rows { get; set; }
        int Columns { get; set; }
        int CardTopMargin { get; set; }
        int CardLeftMargin { get; set; }
        int CardWidth { get; set; }
        int CardHeight { get; set; }
        bool IsColumnPlacement { get; set; }
    }
}
