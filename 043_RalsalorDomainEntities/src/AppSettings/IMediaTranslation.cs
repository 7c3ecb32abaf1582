/*
 * A translated description, in one language, for a media item.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaTranslation : ITranslation
    {
        IMedia Media { get; set; }
    }
}
