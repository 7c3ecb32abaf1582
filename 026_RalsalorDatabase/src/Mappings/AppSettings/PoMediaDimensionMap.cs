/*
 * Maps the PoMediaDimension subclass's three extra properties onto columns, with lazy-loading
 * proxies typed to IPoMediaDimension.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="PoMediaDimension"/>.
    /// </summary>
    public class PoMediaDimensionMap : SubclassMap<PoMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PoMediaDimensionMap()
        {
            Proxy<IPoMediaDimension>();
            // CrossSection is the only column in this map left nullable, so a row may omit it
            // while both diameters must be set.
            Map(x => x.CrossSection).Nullable();
            Map(x => x.DiameterMax).Not.Nullable();
            Map(x => x.DiameterMin).Not.Nullable();
        }
    }
}
