#region system

using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

#endregion system

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class TmiMediaDimensionMap : SubclassMap<TmiMediaDimension>
    {
        public TmiMediaDimensionMap()
        {
            // Lazy loads proxy through ITmiMediaDimension, so callers must use that interface
            // rather than casting to TmiMediaDimension.
            Proxy<ITmiMediaDimension>();

            // Offsets and spacer are required columns, so saves fail when any is null.
            Map(x => x.OffsetX).Not.Nullable();
            Map(x => x.OffsetY).Not.Nullable();
            Map(x => x.Spacer).Not.Nullable();
        }
    }
}
