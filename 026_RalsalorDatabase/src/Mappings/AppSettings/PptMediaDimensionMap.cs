/*
 * Maps PptMediaDimension's horizontal and vertical displacement as required columns whose schema
 * default is 0.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="PptMediaDimension"/>.
    /// </summary>
    public class PptMediaDimensionMap : SubclassMap<PptMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PptMediaDimensionMap()
        {
            Proxy<IPptMediaDimension>();
            // A DDL default lets this NOT NULL column be added to a table that already holds rows;
            // those rows then read back as 0 rather than breaking the constraint.
            Map(x => x.HorizontalDisplacement).Not.Nullable().Default("0");
            Map(x => x.VerticalDisplacement).Not.Nullable().Default("0");
        }
    }
}
