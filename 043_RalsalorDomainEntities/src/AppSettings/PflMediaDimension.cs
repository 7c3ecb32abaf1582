/*
 * Segmented media dimension adding X and Y offsets, a column count, a column spacer and a flag for
 * vertical segments.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PflMediaDimension : ComplexMediaDimension, IPflMediaDimension
    {
        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public int ColumnsCount { get; set; }

        public double ColumnSpacer { get; set; }

        public bool VerticalSegments { get; set; }
    }
}
