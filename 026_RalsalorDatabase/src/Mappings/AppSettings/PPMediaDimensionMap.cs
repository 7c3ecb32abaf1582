using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="PpMediaDimension"/>.
    /// </summary>
    public class PPMediaDimensionMap : SubclassMap<PpMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PPMediaDimensionMap()
        {
            // Lazy-loaded instances arrive as IPpMediaDimension proxies; Width is a required
            // column for this subclass.
            Proxy<IPpMediaDimension>();
            Map(x => x.Width).Not.Nullable();
        }
    }
}
