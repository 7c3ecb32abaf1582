/*
 * Maps the PplMediaDimension subclass with three required columns, OffsetX, OffsetY and Spacer,
 * and proxies exposed as IPplMediaDimension.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="PplMediaDimension"/>.
    /// </summary>
    public class PplMediaDimensionMap : SubclassMap<PplMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PplMediaDimensionMap()
        {
            // Proxies created for lazy loading implement this interface, so code holding a lazy
            // reference should cast to the interface rather than the concrete class.
            Proxy<IPplMediaDimension>();
            Map(x => x.OffsetX).Not.Nullable();
            Map(x => x.OffsetY).Not.Nullable();
            Map(x => x.Spacer).Not.Nullable();
        }
    }
}
