/*
 * Registers OverlayMediaDimension as an NHibernate subclass mapping, adding only an optional
 * description column.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class OverlayMediaDimensionMap : SubclassMap<OverlayMediaDimension>
    {
        public OverlayMediaDimensionMap()
        {
            // Lazy-load proxies implement this interface, not the concrete class.
            Proxy<IOverlayMediaDimension>();

            Map(x => x.OverlayDescription).Nullable();
        }
    }
}
