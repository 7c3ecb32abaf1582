/*
 * Maps PflMediaDimension as a subclass mapping with IPflMediaDimension proxies, adding a required
 * X and Y offset, a column count, the spacing between columns and a count of vertical segments,
 * none with a schema default.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PflMediaDimensionMap : SubclassMap<PflMediaDimension>
    {
        public PflMediaDimensionMap()
        {
            Proxy<IPflMediaDimension>();

            Map(x => x.OffsetX).Not.Nullable();
            Map(x => x.OffsetY).Not.Nullable();
            Map(x => x.ColumnsCount).Not.Nullable();
            Map(x => x.ColumnSpacer).Not.Nullable();
            Map(x => x.VerticalSegments).Not.Nullable();
        }
    }
}
