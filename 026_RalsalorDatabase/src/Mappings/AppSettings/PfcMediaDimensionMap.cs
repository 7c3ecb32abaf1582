/*
 * Maps PfcMediaDimension as a subclass mapping with IPfcMediaDimension proxies, describing a grid
 * of cards with card size, margins, spacers, a placement flag and a header area, all as required
 * columns.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PfcMediaDimensionMap : SubclassMap<PfcMediaDimension>
    {
        public PfcMediaDimensionMap()
        {
            Proxy<IPfcMediaDimension>();
            
            Map(x => x.Rows).Not.Nullable();
            Map(x => x.Columns).Not.Nullable();
            
            // Schema defaults of 860 and 540 fill these columns only for inserts that leave them
            // out.
            Map(x => x.CardWidth).Not.Nullable().Default("860");
            Map(x => x.CardHeight).Not.Nullable().Default("540");

            Map(x => x.CardLeftMargin).Not.Nullable();
            Map(x => x.CardTopMargin).Not.Nullable();

            Map(x => x.HorizontalSpacer).Not.Nullable();
            Map(x => x.VerticalSpacer).Not.Nullable();

            // Unlike the vertical placement flags in the sibling mappings, this flag defaults to 1
            // in the schema.
            Map(x => x.IsColumnPlacement).Not.Nullable().Default("1");

            Map(x => x.HeaderWidth).Not.Nullable();
            Map(x => x.HeaderHeight).Not.Nullable();

            Map(x => x.HeaderLeftMargin).Not.Nullable();
            Map(x => x.HeaderTopMargin).Not.Nullable();
        }
    }
}
