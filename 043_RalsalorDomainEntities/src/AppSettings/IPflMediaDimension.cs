/*
 * Combines the complex, overlay, segmented and forced-layout contracts, and adds X and Y offsets,
 * a column count and spacer, and a vertical-segments flag.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPflMediaDimension : IComplexMediaDimension, IOverlayMediaDimension, IMediaDimension, ISegmentedMediaDimension, IForcedLayoutMediaDimension
    {
        double OffsetX { get; set; }

        double OffsetY { get; set; }
        int ColumnsCount { get; set; }
        double ColumnSpacer { get; set; }
        bool VerticalSegments { get; set; }
    }
}
