/*
 * A translated description, in one language, for a media family.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMediaFamilyTranslation : ITranslation
    {
        IMediaFamily MediaFamily { get; set; }
    }
}
