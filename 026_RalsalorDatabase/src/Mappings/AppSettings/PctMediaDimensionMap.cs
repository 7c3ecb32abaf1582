/*
 * Maps PctMediaDimension as a subclass mapping with IPctMediaDimension proxies, adding detailed
 * size, rip-off height, diameter and cross-section ranges, and an X and Y offset.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PctMediaDimensionMap : SubclassMap<PctMediaDimension>
    {
        public PctMediaDimensionMap()
        {
            Proxy<IPctMediaDimension>();
            
            // No column in this mapping has a schema default, so the generated table needs every
            // one of these values on insert.
            Map(x => x.DetailedWidth).Not.Nullable();
            Map(x => x.DetailedHeight).Not.Nullable();
            Map(x => x.RipOffHeight).Not.Nullable();
            
            Map(x => x.DiameterMin).Not.Nullable();
            Map(x => x.DiameterMax).Not.Nullable();
            
            Map(x => x.CrossSectionMin).Not.Nullable();
            Map(x => x.CrossSectionMax).Not.Nullable();

            Map(x => x.OffsetX).Not.Nullable();
            Map(x => x.OffsetY).Not.Nullable();
        }
    }
}
