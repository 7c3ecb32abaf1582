/*
 * Joins a media dimension to a packaging, along with the quantity of markers.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaToPackaging
    {
        int Id { get; set; }
        IMediaDimension MediaDimension { get; set; }
        IMediaPackaging MediaPackaging { get; set; }
        int MarkersQty { get; set; }
    }
}
