using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Domain.Interfaces.AppSettings
{
    /// <summary>
    /// Languages, cached by their Id.
    /// </summary>
    public interface ILanguageRepository : IBaseRepository<ILanguage>
    {
    }
}
