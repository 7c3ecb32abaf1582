/*
 * Maps PfMediaDimension as a subclass mapping with IPfMediaDimension proxies, adding a grid of
 * rows and columns, sheet margins and size, detailed size and a placement flag.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PfMediaDimensionMap : SubclassMap<PfMediaDimension>
    {
        public PfMediaDimensionMap()
        {
            Proxy<IPfMediaDimension>();
            
            Map(x => x.Rows).Not.Nullable();
            Map(x => x.Columns).Not.Nullable();
            
            Map(x => x.SheetLeftMargin).Not.Nullable();
            Map(x => x.SheetTopMargin).Not.Nullable();
            
            // These defaults exist only in the generated schema, for inserts that omit the
            // columns; NHibernate itself still writes the entity's own value.
            Map(x => x.SheetWidth).Not.Nullable().Default("2100");
            Map(x => x.SheetHeight).Not.Nullable().Default("2970");

            Map(x => x.DetailedWidth).Not.Nullable();
            Map(x => x.DetailedHeight).Not.Nullable();

            Map(x => x.IsVerticalPlacement).Not.Nullable().Default("0");
        }
    }
}
