/*
 * Maps WmLadderMediaDimension's two diameters, offset and three marker block settings as six
 * required columns, with proxies typed to IWmLadderMediaDimension.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    /// <summary>
    /// FluentNHibernate mapping for <see cref="WmLadderMediaDimension"/>.
    /// </summary>
    public class WmLadderMediaDimensionMap : SubclassMap<WmLadderMediaDimension>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WmLadderMediaDimensionMap()
        {
            Proxy<IWmLadderMediaDimension>();
            Map(x => x.DiameterNominal).Not.Nullable();
            Map(x=> x.DiameterFinal).Not.Nullable();
            Map(x => x.Offset).Not.Nullable();

            // None of these required columns has a schema default, so a stored row gets its values
            // only from the entity's properties, which NHibernate writes for every mapped column
            // on insert.
            Map(x => x.MarkerBlockHeight).Not.Nullable();
            Map(x => x.MarkerBlockSectorsCount).Not.Nullable();
            Map(x => x.MarkerBlockVoid).Not.Nullable();
        }
    }
}
