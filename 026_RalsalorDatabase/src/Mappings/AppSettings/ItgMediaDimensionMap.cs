/*
 * Maps the three required columns of the ItgMediaDimension subclass, namely the rotation flag,
 * header height and offset, behind the IItgMediaDimension proxy interface.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class ItgMediaDimensionMap : SubclassMap<ItgMediaDimension>
    {
        public ItgMediaDimensionMap()
        {
            Proxy<IItgMediaDimension>();
            Map(x => x.IsRotated).Not.Nullable();
            Map(x => x.HeaderHeight).Not.Nullable();
            Map(x => x.Offset).Not.Nullable();
        }
    }    
}
