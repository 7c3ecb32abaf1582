/*
 * One segment of a segmented dimension, holding a decimal value, a marker area, a disabled flag
 * and an ordering number.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaSegment
    {
        int Id { get; set; }
        decimal Value { get; set; }
        int MarkerArea { get; set; }
        bool IsDisabled { get; set; }
        int OrderingNumber { get; set; }
        ISegmentedMediaDimension MediaDimension { get; set; }
    }
}
