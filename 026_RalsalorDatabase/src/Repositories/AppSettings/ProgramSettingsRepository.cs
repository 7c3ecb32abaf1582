/*
 * Reads program settings keyed by a master key and an item key, without caching. A per-instance
 * lock serialises each lookup.
 */
using NHibernate.Linq;
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class ProgramSettingsRepository : BaseRepository<IProgramSettings>, IProgramSettingsRepository
    {
        private readonly object _locker = new object();
        public ProgramSettingsRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }

        /// <summary>
        /// Returns the one setting whose MasterId and ItemId both match, or null when none does.
        /// Fails if several match.
        /// </summary>
        public IProgramSettings GetBy(string masterKey, string itemKey)
        {
            lock (_locker)
            {
                return SessionManager.Run(session => session.QueryOver<IProgramSettings>().
                        Where(x => x.ItemId == itemKey && x.MasterId == masterKey).
                    SingleOrDefault());
            }
        }

        /// <summary>
        /// Returns every setting under the master key, or an empty list when there are none.
        /// </summary>
        public IList<IProgramSettings> GetMamyByMasterKey(string masterKey)
        {
            lock (_locker)
            {
                return SessionManager.Run(session => session.QueryOver<IProgramSettings>().
                        Where(x => x.MasterId == masterKey).
                    List());
            }
        }
    }
}
