/*
 * Maps DocumentSettings by Id to five plain columns. Instances are handed out as IDocumentSettings
 * proxies.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Database.Mappings
{
    public class DocumentSettingsMap : ClassMap<DocumentSettings>
    {
        public DocumentSettingsMap()
        {
            Id(x => x.Id);
            Proxy<IDocumentSettings>();

            Map(x => x.CenterLine);
            Map(x => x.UnderLine);
            Map(x => x.FullCutSettings);
            Map(x => x.HalfCutSettings);
            Map(x => x.MarkerOrientation);
        }
    }
}
