/*
 * Links a media dimension to a packaging and records a marker quantity for that pairing.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaToPackaging : IMediaToPackaging
    {
        public int Id { get; set; }

        public IMediaDimension MediaDimension { get; set; }

        public IMediaPackaging MediaPackaging { get; set; }

        public int MarkersQty { get; set; }
    }
}
