using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="PpdMediaDimension"/>.
    /// </summary>
    public class PpdMediaDimensionMap : SubclassMap<PpdMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PpdMediaDimensionMap()
        {
            // Lazy-loaded instances arrive as IPpdMediaDimension proxies; only OffsetY is added to
            // the base columns here.
            Proxy<IPpdMediaDimension>();
            Map(x => x.OffsetY).Not.Nullable();
        }
    }
}
