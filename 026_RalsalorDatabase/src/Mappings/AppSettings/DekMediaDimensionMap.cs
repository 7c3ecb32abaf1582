/*
 * Maps the two required offset columns of the DekMediaDimension subclass, with IDekMediaDimension
 * as its proxy; OffsetX gets a default of 0 in the generated schema.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class DekMediaDimensionMap : SubclassMap<DekMediaDimension>
    {
        public DekMediaDimensionMap()
        {
            Proxy<IDekMediaDimension>();
            Map(x => x.Offset).Not.Nullable();
            Map(x => x.OffsetX).Not.Nullable().Default("0");
        }
    }    
}
