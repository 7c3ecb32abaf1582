/*
 * Base for translated text: one description in one language, with an id.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class Translation : ITranslation
    {
        public int Id { get; set; }

        public ILanguage Language { get; set; }

        public string Description { get; set; }
    }
}
