/*
 * Translation text linked back to the media type it describes.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaTypeTranslation : Translation, IMediaTypeTranslation
    {
        public IMediaType MediaType { get; set; }
    }
}
