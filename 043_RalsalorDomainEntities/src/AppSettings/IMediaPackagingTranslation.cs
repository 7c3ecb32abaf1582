/*
 * Points back to one packaging, and unlike the other translation types it does not extend
 * ITranslation.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaPackagingTranslation
    {
        IMediaPackaging MediaPackaging { get; set; }
    }
}
