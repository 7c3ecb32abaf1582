/*
 * Maps PltcMediaDimension as a subclass mapping with IPltcMediaDimension proxies that adds one
 * required IsRemovable flag and nothing else.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class PltcMediaDimensionMap : SubclassMap<PltcMediaDimension>
    {
        public PltcMediaDimensionMap()
        {
            Proxy<IPltcMediaDimension>();

            Map(x => x.IsRemovable).Not.Nullable();
        }
    }
}
