/*
 * Serves media families through CachedSingletonRepository, keying each cached family by its Id so
 * repeated reads are answered from memory until a save or delete.
 */
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class MediaFamilyRepository : CachedSingletonRepository<IMediaFamily>, IMediaFamilyRepository
    {
        public MediaFamilyRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }

        protected override int GetIdFor(IMediaFamily item)
        {
            return item.Id;
        }
    }
}
