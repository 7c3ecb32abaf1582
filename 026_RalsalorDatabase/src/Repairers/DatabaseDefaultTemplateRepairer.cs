/*
 * Repairs stored media templates through the TemplateRepairerBase hooks, reading rows from the
 * MediaTemplate table and writing them back to it. The parameterless Repair and Check pass the
 * session manager given at construction to the base's internal methods.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Norbeza.Database.Core;

namespace Ralsalor.Database.Repairers
{
    public class DatabaseDefaultTemplateRepairer : TemplateRepairerBase, IDatabaseDefaultTemplateRepairer
    {
        private readonly ISessionManager _sessionManager;

        public DatabaseDefaultTemplateRepairer(ISessionManager sessionManager)
        {
            _sessionManager = sessionManager;
        }

        public void Repair()
        {
            RepairInternal(_sessionManager);
        }

        public bool Check()
        {
            return CheckInternal(_sessionManager);
        }

        /// <summary>
        /// The Select is lazy, so the DTOs are built by the ToList after Run returns. Each row
        /// yields Id as Int64 and Template as string.
        /// </summary>
        protected override IList<MarkerTemplateDto> GetMarkerTemplates(ISessionManager sessionManager)
        {
            return sessionManager.Run(session =>
                session.CreateSQLQuery("SELECT * FROM MediaTemplate")
                    .AddScalar("Id", NHibernateUtil.Int64)
                    .AddScalar("Template", NHibernateUtil.String)
                    .List<object[]>()
                    .Select(array => new MarkerTemplateDto(array))).ToList();
        }

        /// <summary>
        /// Writes back only Content, matching the row on Id, using the session passed in rather
        /// than the stored manager.
        /// </summary>
        protected override void UpdateTemplate(ISession session, MarkerTemplateDto template)
        {
            session.CreateSQLQuery("UPDATE MediaTemplate SET Template=:template WHERE Id = :id")
                .SetInt64("id", template.Id)
                .SetString("template", template.Content)
                .ExecuteUpdate();
        }
    }
}
