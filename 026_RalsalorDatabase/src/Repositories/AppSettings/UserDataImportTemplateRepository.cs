/*
 * Lists user data import templates for one media dimension, querying the database on each call
 * under an instance lock.
 */
using System.Collections.Generic;
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using NHibernate.Linq;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class UserDataImportTemplateRepository : BaseRepository<IUserDataImportTemplate>, IUserDataImportTemplateRepository
    {
        /// <summary>
        /// The lock is private to this instance, so calls on separate repository instances do not
        /// wait on each other.
        /// </summary>
        private readonly object _locker = new object();


        public UserDataImportTemplateRepository(ISessionManager sessionManager)
            : base(sessionManager)
        {
        }

        /// <summary>
        /// No caching is involved, and an unknown dimension id yields an empty list.
        /// </summary>
        public IList<IUserDataImportTemplate> GetForMediaDimensionId(int mediaDimensionId)
        {
            lock (_locker)
            {
                return SessionManager.Run(session => session.QueryOver<IUserDataImportTemplate>().
                    Where(x => x.MediaDimensionId == mediaDimensionId).List());
            }
        }
    }
}
