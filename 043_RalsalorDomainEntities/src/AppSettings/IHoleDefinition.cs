/*
 * Places one hole on a plate dimension, which lists its holes in turn: the hole's shape, its
 * vertical and horizontal alignment, and nullable distances from the border along X and Y.
 */
using MarkOnline.Core.Enums;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IHoleDefinition
    {
        int Id { get; set; }
        HoleShape HoleShape { get; set; }
        HoleAlignVertical VerticalAlign { get; set; }
        HoleAlignHorizontal HorizontalAlign { get; set; }
        decimal? XFromBorder { get; set; }
        decimal? YFromBorder { get; set; }
        IPlateMediaDimension PlateMediaDimension { get; set; }
    }
}
