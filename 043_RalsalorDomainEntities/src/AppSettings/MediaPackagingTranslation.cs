/*
 * Translation text linked back to the packaging it describes.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaPackagingTranslation : Translation, IMediaPackagingTranslation
    {
        public IMediaPackaging MediaPackaging { get; set; }
    }
}
