/*
 * Maps the required columns of the AcmMediaDimension subclass, loaded lazily through the
 * IAcmMediaDimension proxy interface.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class AcmMediaDimensionMap : SubclassMap<AcmMediaDimension>
    {
        public AcmMediaDimensionMap()
        {
            Proxy<IAcmMediaDimension>();
            Map(x => x.Rows).Not.Nullable();
            Map(x => x.Columns).Not.Nullable();
            Map(x => x.SheetLeftMargin).Not.Nullable();
            Map(x => x.SheetTopMargin).Not.Nullable();
            // These defaults only enter the generated column definitions; NHibernate still inserts
            // the entity's own value, so they matter for schema creation and for rows added
            // outside this mapping.
            Map(x => x.SheetWidth).Not.Nullable().Default("2100");
            Map(x => x.SheetHeight).Not.Nullable().Default("2970");
            Map(x => x.HeaderLeftMargin).Not.Nullable();
            Map(x => x.HeaderTopMargin).Not.Nullable();
            Map(x => x.HeaderWidth).Not.Nullable();
            Map(x => x.HeaderHeight).Not.Nullable();
            Map(x => x.IsVerticalPlacement).Not.Nullable().Default("0");
        }
    }
}
