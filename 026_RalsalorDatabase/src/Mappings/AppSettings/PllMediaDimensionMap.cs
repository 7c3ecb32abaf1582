/*
 * Maps PllMediaDimension as a subclass mapping with IPllMediaDimension proxies, adding a
 * self-laminating flag, detailed size with and without laminate, spacers, a sheet grid with its
 * size and margins, and a placement flag.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PllMediaDimensionMap : SubclassMap<PllMediaDimension>
    {
        public PllMediaDimensionMap()
        {
            Proxy<IPllMediaDimension>();

            // Unlike IsVerticalPlacement below, this flag has no schema default, so the generated
            // table needs it on every insert.
            Map(x => x.IsSelfLaminating).Not.Nullable();

            Map(x => x.DetailedWidth).Not.Nullable();
            Map(x => x.DetailedHeight).Not.Nullable();
            Map(x => x.DetailedHeightWithLaminate).Not.Nullable();
            Map(x => x.HorizontalSpacer).Not.Nullable();
            Map(x => x.VerticalSpacer).Not.Nullable();

            Map(x => x.Rows).Not.Nullable();
            Map(x => x.Columns).Not.Nullable();

            Map(x => x.SheetWidth).Not.Nullable().Default("2100");
            Map(x => x.SheetHeight).Not.Nullable().Default("2970");

            Map(x => x.SheetLeftMargin).Not.Nullable();
            Map(x => x.SheetTopMargin).Not.Nullable();

            Map(x => x.IsVerticalPlacement).Not.Nullable().Default("0");
        }
    }
}
