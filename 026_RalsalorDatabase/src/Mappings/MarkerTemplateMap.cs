/*
 * Maps MarkerTemplate to a required Content text of up to 10000 characters. The template repairers
 * rewrite this column in place.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Database.Mappings
{
    public class MarkerTemplateMap : ClassMap<MarkerTemplate>
    {
        private const int MaxLength = 10000;

        public MarkerTemplateMap()
        {
            Id(x => x.Id);
            Proxy<IMarkerTemplate>();
            
            Map(x => x.Content).Length(MaxLength).Not.Nullable();
        }
    }
}
