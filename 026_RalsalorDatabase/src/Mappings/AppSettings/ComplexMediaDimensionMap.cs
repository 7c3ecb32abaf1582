/*
 * Maps the ComplexMediaDimension subclass: a nullable overlay text plus its segments.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class ComplexMediaDimensionMap : SubclassMap<ComplexMediaDimension>
    {
        public ComplexMediaDimensionMap()
        {
            Proxy<IComplexMediaDimension>();
            Map(x => x.OverlayDescription).Nullable();
            // Inverse, so the segment's own mapping writes the link; Persist cascades the saving
            // of new segments.
            HasMany<MediaSegment>(x => x.Segments).Inverse().Cascade.Persist();
        }
    }
}
