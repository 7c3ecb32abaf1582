/*
 * Maps PglMediaDimension as a subclass mapping with IPglMediaDimension proxies, adding a sheet
 * grid of rows and columns with sheet size, margins, a placement flag and spacers.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PglMediaDimensionMap : SubclassMap<PglMediaDimension>
    {
        public PglMediaDimensionMap()
        {
            Proxy<IPglMediaDimension>();

            Map(x => x.Rows).Not.Nullable();
            Map(x => x.Columns).Not.Nullable();
            Map(x => x.SheetWidth).Not.Nullable().Default("2100");
            Map(x => x.SheetHeight).Not.Nullable().Default("2970");

            Map(x => x.SheetLeftMargin).Not.Nullable();
            Map(x => x.SheetTopMargin).Not.Nullable();

            // The flag and both spacers default to 0 in the schema, while rows, columns and
            // margins have no default and must be given.
            Map(x => x.IsVerticalPlacement).Not.Nullable().Default("0");
            Map(x => x.VerticalSpacer).Not.Nullable().Default("0");
            Map(x => x.HorizontalSpacer).Not.Nullable().Default("0");
        }
    }
}
