/*
 * Caches media entries by Id through CachedSingletonRepository. It also adds a query for the media
 * supported by any device in a given set.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Transform;
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class MediaRepository : CachedSingletonRepository<IMedia>, IMediaRepository
    {
        public MediaRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }

        protected override int GetIdFor(IMedia item)
        {
            return item.Id;
        }

        /// <summary>
        /// Goes straight to the database rather than the cache, while holding Locker. The join on
        /// Devices returns one row per matching device, and DistinctRootEntity folds those rows
        /// back to one IMedia each.
        /// </summary>
        public IList<IMedia> GetBySupportedPrinterIds(ICollection deviceIds)
        {
            lock (Locker)
            {
                IMedia mediaAlias = null;
                IDevice deviceAlias = null;

                return SessionManager.Run(session => session.QueryOver<IMedia>(() => mediaAlias)
                    .JoinQueryOver(media => media.Devices, () => deviceAlias)
                    .WhereRestrictionOn(device => device.Id).IsIn(deviceIds)
                    .TransformUsing(Transformers.DistinctRootEntity)
                    .List());
            }
        }
    }
}
