/*
 * Serves languages through CachedSingletonRepository, keying each cached language by its Id so
 * repeated reads come from memory until a save or delete.
 */
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class LanguageRepository : CachedSingletonRepository<ILanguage>, ILanguageRepository
    {
        public LanguageRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }

        protected override int GetIdFor(ILanguage item)
        {
            return item.Id;
        }
    }
}
