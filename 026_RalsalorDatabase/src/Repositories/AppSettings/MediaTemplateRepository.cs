/*
 * Looks up media templates by media dimension id and device id, either all of them or a single one
 * by name, with no caching.
 */
using System.Collections.Generic;
using NHibernate;
using Norbeza.Database.Core;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;

namespace Ralsalor.Database.Repositories.AppSettings
{
    public class MediaTemplateRepository : BaseRepository<IMediaTemplate>, IMediaTemplateRepository
    {
        public MediaTemplateRepository(ISessionManager sessionManager) : base(sessionManager)
        {
        }

        /// <summary>
        /// The default template is the one whose Name is "Default".
        /// </summary>
        public IMediaTemplate GetDefaultTemplate(int mediaDimensionId, int deviceId)
        {
            return GetBy(mediaDimensionId, deviceId, "Default");
        }

        /// <summary>
        /// SingleOrDefault runs on the query returned by Run. It gives null when nothing matches
        /// and fails when several templates share the same dimension, device and name.
        /// </summary>
        public IMediaTemplate GetBy(int mediaDimensionId, int deviceId, string name)
        {
            return SessionManager.Run(s => s.QueryOver<IMediaTemplate>().Where(_ =>
                        _.MediaDimensionId == mediaDimensionId && _.DeviceId == deviceId && _.Name == name)).
                    SingleOrDefault();
        }

        public IList<IMediaTemplate> GetFor(int mediaDimensionId, int deviceId)
        {
            return SessionManager.Run(s =>
                s.QueryOver<IMediaTemplate>().Where(_ => _.MediaDimensionId == mediaDimensionId && _.DeviceId == deviceId)).List();
        }
    }
}
