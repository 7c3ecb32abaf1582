/*
 * Maps PlhMediaDimension as a subclass mapping with IPlhMediaDimension proxies, adding a sheet
 * grid with rows, columns, margins, sheet size and a vertical placement flag.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PlhMediaDimensionMap : SubclassMap<PlhMediaDimension>
    {
        public PlhMediaDimensionMap()
        {
            Proxy<IPlhMediaDimension>();
            
            Map(x => x.Rows).Not.Nullable();
            Map(x => x.Columns).Not.Nullable();

            Map(x => x.SheetLeftMargin).Not.Nullable();
            Map(x => x.SheetTopMargin).Not.Nullable();
            
            // Only the sheet size and the flag get schema defaults, so the grid and margins must
            // always be supplied.
            Map(x => x.SheetWidth).Not.Nullable().Default("2100");
            Map(x => x.SheetHeight).Not.Nullable().Default("2970");

            Map(x => x.IsVerticalPlacement).Not.Nullable().Default("0");
        }
    }
}
