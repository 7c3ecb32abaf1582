/*
 * Extends the media dimension contract with decimal X and Y offsets and a spacer value.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ITmiMediaDimension : IMediaDimension
    {
        decimal OffsetX { get; set; }

        decimal OffsetY { get; set; }

        decimal Spacer { get; set; }
    }
}
