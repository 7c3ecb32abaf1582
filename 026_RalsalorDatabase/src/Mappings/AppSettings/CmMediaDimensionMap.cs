/*
 * Adds the three required columns of the CmMediaDimension subclass to the mapping, with
 * ICmMediaDimension as its lazy-loading proxy interface.
 */
using FluentNHibernate.Mapping;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Database.Mappings.AppSettings
{
    public class CmMediaDimensionMap : SubclassMap<CmMediaDimension>
    {
        public CmMediaDimensionMap()
        {
            Proxy<ICmMediaDimension>();
            Map(x => x.HorizontalDisplacement).Not.Nullable();
            Map(x => x.VerticalDisplacement).Not.Nullable();
            Map(x => x.MarkersPerRow).Not.Nullable();
        }
    }    
}
