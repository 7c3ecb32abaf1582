/*
 * Serves media types through CachedSingletonRepository, keying each cached type by its Id so
 * repeated reads are answered from memory until a save or delete.
 */
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class MediaTypeRepository : CachedSingletonRepository<IMediaType>, IMediaTypeRepository
    {
        public MediaTypeRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }
        protected override int GetIdFor(IMediaType item)
        {
            return item.Id;
        }
    }
}
