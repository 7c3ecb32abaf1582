/*
 * Maps SegmentedMediaDimension as an NHibernate subclass with a one-to-many Segments collection.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class SegmentedMediaDimensionMap : SubclassMap<SegmentedMediaDimension>
    {
        public SegmentedMediaDimensionMap()
        {
            Proxy<ISegmentedMediaDimension>();

            // Inverse leaves the foreign key to each segment's side; persisting the dimension also
            // persists its segments.
            HasMany(x => x.Segments).Inverse().Cascade.Persist();
        }
    }
}
