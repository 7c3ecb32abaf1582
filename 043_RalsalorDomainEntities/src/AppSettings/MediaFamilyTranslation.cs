/*
 * Translation text linked back to the media family it describes.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaFamilyTranslation : Translation, IMediaFamilyTranslation
    {
        public IMediaFamily MediaFamily { get; set; }
    }
}
