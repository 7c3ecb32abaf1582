/*
 * Maps MarkingDocument with required device, media, mode, name and version columns. A document
 * references its project, and owns its template, settings, markers and logs.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Database.Mappings
{
    public class MarkingDocumentMap : ClassMap<MarkingDocument>
    {
        public MarkingDocumentMap()
        {
            Id(x => x.Id);
            Proxy<IMarkingDocument>();
            
            Map(x => x.DeviceId).Not.Nullable();
            Map(x => x.MediaId).Not.Nullable();
            Map(x => x.MarkingModeId).Not.Nullable();
            Map(x => x.Name).Not.Nullable();
            Map(x => x.Version).Not.Nullable();
            // The "0" default is the same one
            // MarkingDocumentTextBoundingBoxRenderingColumnRepairer adds for older files.
            Map(x => x.TextBoundingBoxRendering).Not.Nullable().Default("0");

            // The index name is built from type names, giving IX_MarkingDocument_Project.
            References(x => x.Project).Class<Project>().Index("IX_" + nameof(MarkingDocument) + "_" + nameof(Project));
            
            References(x => x.MarkerTemplate).Class<MarkerTemplate>().Fetch.Join().Not.LazyLoad().Not.Nullable().Cascade.All();
            
            References(x => x.DocumentSettings).Class<DocumentSettings>().Fetch.Join().Not.LazyLoad().Not.Nullable().Cascade.All();
            
            // AsList uses each marker's Position column as its index in Markers. Because the
            // mapping is inverse, Marker's own references write the foreign key. Markers removed
            // from the list are deleted.
            HasMany<Marker>(x => x.Markers).Inverse().Fetch.Subselect().Not.LazyLoad().AsList(x => x.Column(nameof(Marker.Position))).Cascade.AllDeleteOrphan();
            
            // Without Inverse, the document side writes the log foreign keys.
            HasMany<MarkingDocumentLog>(x => x.Logs).Cascade.AllDeleteOrphan();
        }
    }
}
