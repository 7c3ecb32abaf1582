/*
 * Adds CellFeatures objects to marker template components that still carry Frame values. The
 * add-and-check logic comes from TemplateRepairerBase and TemplateRepairerJsonBase. This class
 * supplies how templates are read and how a changed template is written back. Repair and Check
 * only forward to the base methods.
 */
using NHibernate;
using NHibernate.Util;
using Norbeza.Database.Core;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Database.Repairers
{
    public class GridComponentSettingsCellFeaturesRepairer : TemplateRepairerBase, IProjectFileSchemaRepairer
    {
        protected override IList<MarkerTemplateDto> GetMarkerTemplates(ISessionManager sessionManager)
        {
            // Every template is loaded, because whether a template needs work is decided by
            // parsing its JSON, not by a SQL filter.
            var markerTemplates = sessionManager.Run(session => 
                session.CreateSQLQuery($"SELECT * FROM MarkerTemplate")
                        .AddScalar("Id", NHibernateUtil.Int64)
                        .AddScalar("Content", NHibernateUtil.String)
                        .List<object[]>().Select(array => new MarkerTemplateDto(array)));

            return markerTemplates.ToList();
        }

        protected override void UpdateTemplate(ISession session, MarkerTemplateDto template)
        {
            // The template's Content is replaced by Id inside the transaction that RepairInternal
            // opens.
            session.CreateSQLQuery("UPDATE MarkerTemplate SET Content=:content WHERE Id = :id")
                .SetInt64("id", template.Id)
                .SetString("content", template.Content)
                .ExecuteUpdate();
        }

        public string Name => "007-GridComponentSettingsCellFeaturesRepairer";
        public bool IsConfirmationNeeded => true;

        /// <summary>
        /// Migrates from GridComponentSettings older version to newer (adds cell features).
        /// </summary>
        /// <check>len(findall("FrameLeft", content)) != len(findall("CellFeatures", content)) > 0</check>
        /// <documenttype>markertemplate</documenttype>
        /// <variable>Add "CellFeatures" side definitions according to "Frame" values</variable>
        /// <version>none</version>
        public void Repair(ISessionManager sessionManager)
        {
            RepairInternal(sessionManager);
        }

        public bool Check(ISessionManager sessionManager)
        {
            return CheckInternal(sessionManager);
        }
    }
}
