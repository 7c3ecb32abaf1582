/*
 * Adds a single decimal OffsetY to the base media dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPpdMediaDimension : IMediaDimension
    {
        decimal OffsetY { get; set; }
    }
}
