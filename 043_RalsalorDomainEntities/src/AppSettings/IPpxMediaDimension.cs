/*
 * Adds a reversed flag and a double OffsetY to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPpxMediaDimension : IMediaDimension
    {
        bool IsReversed { get; set; }
        double OffsetY { get; set; }
    }
}
