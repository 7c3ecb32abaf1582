/*
 * Adds decimal X and Y offsets and a spacer to the base dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IPplMediaDimension : IMediaDimension
    {
        decimal OffsetX { get; set; }
        decimal OffsetY { get; set; }
        decimal Spacer { get; set; }
    }
}
