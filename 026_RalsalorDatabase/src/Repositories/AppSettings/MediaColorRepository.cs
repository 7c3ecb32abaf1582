/*
 * Serves media colors through CachedSingletonRepository, keying each cached color by its Id so
 * repeated reads are answered from memory until a save or delete.
 */
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class MediaColorRepository : CachedSingletonRepository<IMediaColor>, IMediaColorRepository
    {
        public MediaColorRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }
        
        protected override int GetIdFor(IMediaColor item)
        {
            return item.Id;
        }
    }
}
