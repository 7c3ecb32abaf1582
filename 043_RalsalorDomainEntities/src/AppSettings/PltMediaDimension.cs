/*
 * Segmented media dimension adding a column count, label margins and offsets on both axes,
 * rotate-on-print and cable-label flags, and a height with laminate.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PltMediaDimension : ComplexMediaDimension, IPltMediaDimension
    {
        public int ColumnsCount { get; set; }

        public double LabelMarginX { get; set; }

        public double LabelMarginY { get; set; }

        public double LabelOffsetX { get; set; }

        public double LabelOffsetY { get; set; }

        public bool IsRotatedOnPrint { get; set; }

        public bool IsCableLabel { get; set; }

        public int HeightWithLaminate { get; set; }
    }
}
