/*
 * Combines the complex, overlay and segmented contracts, adding a rotation flag.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ISpdMediaDimension : IComplexMediaDimension, IOverlayMediaDimension, IMediaDimension, ISegmentedMediaDimension
    {
        bool IsRotated { get; set; }
    }
}
