/*
 * Maps Marker with four required scalar columns. A marker owns its MarkerData rows and its
 * template, and references its MarkingDocument.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Database.Mappings
{
    public class MarkerMap : ClassMap<Marker>
    {
        public MarkerMap()
        {
            Id(x => x.Id);
            Proxy<IMarker>();
            
            Map(x => x.OrderingNumber).Not.Nullable();
            Map(x => x.Position).Not.Nullable();
            Map(x => x.LengthInMillimeters).Not.Nullable();
            Map(x => x.NumberOfCopies).Not.Nullable();
            
            // Inverse means MarkerData's Marker reference writes the foreign key. A subselect
            // loads the data for all loaded markers in one extra query. Data rows removed from the
            // collection are deleted.
            HasMany<MarkerData>(x => x.Data).Inverse().Fetch.Subselect().Not.LazyLoad().Cascade.AllDeleteOrphan();
            
            // The template is loaded eagerly by join and is optional. Saving or deleting a marker
            // cascades to it.
            References(x => x.MarkerTemplate).Class<MarkerTemplate>().Fetch.Join().Not.LazyLoad().Nullable().Cascade.All();
            
            References(x => x.MarkingDocument).Class<MarkingDocument>();
        }
    }
}
