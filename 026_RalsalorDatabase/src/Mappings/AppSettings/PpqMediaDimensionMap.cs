/*
 * Maps PpqMediaDimension's orientation flag and vertical offset as required columns.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="PpqMediaDimension"/>.
    /// </summary>
    public class PpqMediaDimensionMap : SubclassMap<PpqMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PpqMediaDimensionMap()
        {
            Proxy<IPpqMediaDimension>();
            Map(x => x.IsHorizontal).Not.Nullable();
            // Default("0") only goes into the generated column DDL; it does not set the property,
            // so a new entity still saves whatever value OffsetY holds.
            Map(x => x.OffsetY).Not.Nullable().Default("0");
        }
    }
}
