/*
 * Translation text linked back to the media it describes.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaTranslation : Translation, IMediaTranslation
    {
        public IMedia Media { get; set; }
    }
}
