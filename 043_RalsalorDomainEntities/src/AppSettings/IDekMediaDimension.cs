/*
 * Adds two decimal offsets, Offset and OffsetX, to the base media dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IDekMediaDimension : IMediaDimension
    {
        decimal Offset { get; set; }
        decimal OffsetX { get; set; }
    }
}
