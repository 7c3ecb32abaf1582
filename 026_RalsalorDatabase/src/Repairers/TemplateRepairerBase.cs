/*
 * Runs a template repair in two phases. It rewrites each template's content in memory, then writes
 * only the changed templates inside one transaction. Subclasses supply how templates are read and
 * written. Check returns true as soon as any template's JSON needs CellFeatures.
 */
using NHibernate;
using Norbeza.Database.Core;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Database.Repairers
{
    public abstract class TemplateRepairerBase : TemplateRepairerJsonBase
    {
        protected abstract void UpdateTemplate(ISession session, MarkerTemplateDto template);
        protected abstract IList<MarkerTemplateDto> GetMarkerTemplates(ISessionManager sessionManager);

        protected void RepairInternal(ISessionManager sessionManager)
        {            
            var toUpdate = new List<MarkerTemplateDto>();
            // A null from UpdateTemplateContent means no component changed, so that template is
            // not written.
            foreach (var template in GetMarkerTemplates(sessionManager).ToList())
            {
                var updatedContent = UpdateTemplateContent(template.Content);
                if (updatedContent != null)
                {
                    template.Content = updatedContent;
                    toUpdate.Add(template);
                }
            }

            // Reading and rewriting happen outside this transaction; only the writes are grouped.
            sessionManager.RunTransactional(session =>
            {
                foreach (var template in toUpdate)
                    UpdateTemplate(session, template);
            });
        }

        protected bool CheckInternal(ISessionManager sessionManager)
        {
            return GetMarkerTemplates(sessionManager)
                .ToList().Any(template => CheckTemplateContent(template.Content));
        }
    }
}
