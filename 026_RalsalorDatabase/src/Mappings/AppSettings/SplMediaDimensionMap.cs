/*
 * Maps SplMediaDimension's row and column counts, sheet margins, sheet size and placement flag,
 * all as required columns.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="SplMediaDimension"/>.
    /// </summary>
    public class SplMediaDimensionMap : SubclassMap<SplMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SplMediaDimensionMap()
        {
            Proxy<ISplMediaDimension>();
            Map(x => x.Rows).Not.Nullable();
            Map(x => x.Columns).Not.Nullable();
            Map(x => x.SheetLeftMargin).Not.Nullable();
            Map(x => x.SheetTopMargin).Not.Nullable();
            // Only the two sheet size columns carry schema defaults, 2100 and 2970; these are DDL
            // literals used when the database fills a missing value, and they never set the
            // property on a new entity.
            Map(x => x.SheetWidth).Not.Nullable().Default("2100");
            Map(x => x.SheetHeight).Not.Nullable().Default("2970");
            Map(x => x.IsVerticalPlacement).Not.Nullable();
        }
    }
}
