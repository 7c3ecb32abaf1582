/*
 * Adds horizontal and vertical displacement values and a markers-per-row count to the base media
 * dimension.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ICmMediaDimension : IMediaDimension
    {
        int HorizontalDisplacement { get; set; }
        int VerticalDisplacement { get; set; }
        int MarkersPerRow { get; set; }
    }
}
