/*
 * Shared base for translations: one description text in one language.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ITranslation
    {
        int Id { get; set; }
        ILanguage Language { get; set; }
        string Description { get; set; }
    }
}
