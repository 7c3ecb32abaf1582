using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// Class PpxMediaDimensionMap.
    /// </summary>
    /// <seealso cref="FluentNHibernate.Mapping.SubclassMap{PpxMediaDimension}" />
    public class PpxMediaDimensionMap : SubclassMap<PpxMediaDimension>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PpxMediaDimensionMap"/> class.
        /// </summary>
        public PpxMediaDimensionMap()
        {
            // Lazy-loaded instances arrive as IPpxMediaDimension proxies; OffsetY and IsReversed
            // must both be set before saving.
            Proxy<IPpxMediaDimension>();
            Map(x => x.OffsetY).Not.Nullable();
            Map(x => x.IsReversed).Not.Nullable();
        }
    }
}
