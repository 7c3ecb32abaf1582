/*
 * Maps PlnMediaDimension as a subclass mapping with IPlnMediaDimension proxies, adding only a
 * required column count and the spacing between columns.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PlnMediaDimensionMap : SubclassMap<PlnMediaDimension>
    {
        public PlnMediaDimensionMap()
        {
            Proxy<IPlnMediaDimension>();

            Map(x => x.Columns).Not.Nullable();
            Map(x => x.ColumnSpacer).Not.Nullable();
        }
    }
}
