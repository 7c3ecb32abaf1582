/*
 * Describes one hole on a plate: its shape, its vertical and horizontal alignment, optional
 * distances from the border, and the plate dimension it belongs to.
 */
using MarkOnline.Core.Enums;

namespace Ralsalor.Domain.Entities.AppSettings
{

    public class HoleDefinition : IHoleDefinition
    {
        public int Id { get; set; }

        public HoleShape HoleShape { get; set; }

        public HoleAlignVertical VerticalAlign { get; set; }

        public HoleAlignHorizontal HorizontalAlign { get; set; }

        /// <summary>
        /// May be null, so readers must handle a missing distance on either axis.
        /// </summary>
        public decimal? XFromBorder { get; set; }

        public decimal? YFromBorder { get; set; }

        public IPlateMediaDimension PlateMediaDimension { get; set; }
    }
}
