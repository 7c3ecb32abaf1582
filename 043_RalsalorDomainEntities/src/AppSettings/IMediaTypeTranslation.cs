/*
 * A translated description, in one language, for a media type.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaTypeTranslation : ITranslation
    {
        IMediaType MediaType { get; set; }
    }
}
