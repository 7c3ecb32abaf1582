/*
 * Plain BaseRepository for licenses with no extra queries and no caching, so every read goes to
 * the database.
 */
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Criterion;
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    internal class LicenseRepository : BaseRepository<ILicense>, ILicenseRepository
    {
        public LicenseRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }
    }
}
