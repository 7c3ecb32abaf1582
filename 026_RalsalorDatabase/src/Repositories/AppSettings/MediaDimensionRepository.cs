/*
 * Serves media dimensions through CachedSingletonRepository, keying each cached dimension by its
 * Id so repeated reads are answered from memory until a save or delete clears it.
 */
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class MediaDimensionRepository : CachedSingletonRepository<IMediaDimension>, IMediaDimensionRepository
    {
        public MediaDimensionRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }

        protected override int GetIdFor(IMediaDimension item)
        {
            return item.Id;
        }
    }
}
