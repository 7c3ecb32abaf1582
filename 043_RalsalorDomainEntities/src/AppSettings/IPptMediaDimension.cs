/*
 * Combines the complex, overlay and segmented contracts and adds integer horizontal and vertical
 * displacements.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPptMediaDimension : IComplexMediaDimension, IOverlayMediaDimension, IMediaDimension, ISegmentedMediaDimension
    {
        int HorizontalDisplacement { get; set; }
        int VerticalDisplacement { get; set; }
    }
}
