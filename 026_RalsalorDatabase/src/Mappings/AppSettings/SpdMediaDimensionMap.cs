using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="SpdMediaDimension"/>.
    /// </summary>
    public class SpdMediaDimensionMap : SubclassMap<SpdMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SpdMediaDimensionMap()
        {
            Proxy<ISpdMediaDimension>();
            // IsRotated is required, so every saved instance must have the flag set.
            Map(x => x.IsRotated).Not.Nullable();
        }
    }
}
