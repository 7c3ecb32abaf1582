/*
 * Combines the complex, overlay and segmented contracts and adds a horizontal flag and a decimal
 * OffsetY.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPpqMediaDimension : IComplexMediaDimension, IOverlayMediaDimension, IMediaDimension, ISegmentedMediaDimension
    {
        bool IsHorizontal { get; set; }
        decimal OffsetY { get; set; }
    }
}
